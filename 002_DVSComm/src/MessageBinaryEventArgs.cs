/*
 * Message arguments that add a payload of type binary to the inherited message, session and
 * handling result.
 */
namespace Dvs.Comm
{
    /// <summary>
    /// Message event arguments for binary data coming from the server.
    /// </summary>
    public class MessageBinaryEventArgs : MessageEventArgs
    {
        private binary binary;

        public binary Binary
        {
            get { return this.binary; }
            set { this.binary = value; }
        }
    }
}
