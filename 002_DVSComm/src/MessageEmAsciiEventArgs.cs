/*
 * Message arguments that add a DVS_T_EmAscii record, exposed as EmAscii, to the inherited message,
 * session and handling result.
 */
namespace Dvs.Comm
{
    /// <summary>
    /// Contains data about emergency on/off messages 
    /// </summary>
    public class MessageEmAsciiEventArgs : MessageEventArgs
    {
        private DVS_T_EmAscii emAscii;

        public DVS_T_EmAscii EmAscii
        {
            get { return emAscii; }
            set { emAscii = value; }
        }
    }
}
