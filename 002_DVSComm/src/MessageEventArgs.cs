/*
 * Base for message events, holding the received message and a handling result. Most message args
 * classes here derive from it.
 */
namespace Dvs.Comm
{
    /// <summary>
    /// Basic message event arguments. Arguments for all EVENT_MESSAGE events with types that don't
    /// have special event args classes of their own.
    /// </summary>
    public class MessageEventArgs : SessionEventArgs
    {
        private LSS_T_Message message;

        public LSS_T_Message Message
        {
            get { return message; }
            set { message = value; }
        }

        /// <summary>
        /// This starts as UNHANDLED, and Result reads that until a handler assigns it.
        /// </summary>
        private T_ReturnCode result = T_ReturnCode.UNHANDLED;
        public bool IsOptionalMessageToFrame { get; set; } 
        public T_ReturnCode Result
        {
            get { return result; }
            set { result = value; }
        }
    }
}
