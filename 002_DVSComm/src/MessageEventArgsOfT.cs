/*
 * Generic message arguments that pair the message with a typed payload. The class derives from
 * SessionEventArgs, not MessageEventArgs, so handlers or type checks written for MessageEventArgs
 * won't accept it.
 */
namespace Dvs.Comm
{
    /// <summary>
    /// Basic message event arguments. Arguments for all EVENT_MESSAGE events with types that don't
    /// have special event args classes of their own.
    /// </summary>
    public class MessageEventArgs<T> : SessionEventArgs
    {
        private LSS_T_Message message;
        /// <summary>
        /// This holds default(T) until Data is assigned.
        /// </summary>
        private T data;

        public LSS_T_Message Message
        {
            get { return message; }
            set { message = value; }
        }

        public T Data
        {
            get { return data; }
            set { data = value; }
        }

        /// <summary>
        /// This defaults to UNHANDLED, as in the non-generic class.
        /// </summary>
        private T_ReturnCode result = T_ReturnCode.UNHANDLED;

        public T_ReturnCode Result
        {
            get { return result; }
            set { result = value; }
        }
    }
}
