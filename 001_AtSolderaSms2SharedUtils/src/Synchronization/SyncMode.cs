/*
 * Synchronization direction; the default value 0 is OneWay.
 */
namespace At.Soldera.Sms2.Shared.Utils.Synchronization
{
  public  enum SyncMode {
    OneWay = 0,
    TwoWay = 1
  }
}
