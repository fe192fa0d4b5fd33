/*
 * Encryption choices for WCF connections; None is 0, the default.
 */
namespace At.Soldera.Sms2.Shared.Utils.WCF {
  public enum WcfEncryptionMode {
    None,
    Encrypted,
    EncryptedCertCheck
  }
}
