/*
 * Message arguments that add a license feature to the inherited message, session and handling
 * result. The property stores and returns the field with no checks.
 */
namespace Dvs.Comm
{
    /// <summary>
    /// Arguments for a EVENT_MESSAGE event with a LSS_T_LIC_FEATURE license parameter. Events
    /// of type MSG_LICENSE_GET_BY_SERIAL and MSG_LICENSE_GET_BY_SERIAL_SMS use the any
    /// types of event args sub classes.
    /// </summary>
    public class MessageLicenseEventArgs : MessageEventArgs
    {
        private LSS_T_LIC_FEATURE license;

        public LSS_T_LIC_FEATURE License
        {
            get { return license; }
            set { license = value; }
        }
    }
}
