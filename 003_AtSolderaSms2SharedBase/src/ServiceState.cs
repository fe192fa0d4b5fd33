/*
 * Two enums. ServiceState has the explicit values 1, 2 and 255, and ServiceType numbers the
 * service kinds 0 to 4, with None at 0.
 */
namespace At.Soldera.Sms2.Shared.Base
{
    public enum ServiceState
    {
        Online = 1,

        Offline = 2,

        /// <summary>
        /// 255 sits apart from the other states and is the largest value a byte holds.
        /// </summary>
        Empty = 255
    }

    public enum ServiceType
    {
        None = 0,

        DatabaseService = 1,

        CentralService = 2,

        SsdService = 3,

        MsgRenderService = 4
    }
}
