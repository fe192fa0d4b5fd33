/*
 * Message arguments that add a device record, exposed as Device, to the inherited message, session
 * and handling result.
 */
namespace Dvs.Comm
{
    /// <summary>
    /// Message event arguments for GetDevice queries.
    /// </summary>
    public class MessageDeviceEventArgs : MessageEventArgs
    {
        private LSS_T_DEVICE device;

        public LSS_T_DEVICE Device
        {
            get { return device; }
            set { device = value; }
        }
    }
}
