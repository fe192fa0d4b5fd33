/*
 * Arguments for a session state change, adding the connection type and the new state to the
 * inherited session.
 */
namespace Dvs.Comm
{
    /// <summary>
    /// Arguments for a session state change event. Arguments for a EVENT_CONNECTION event.
    /// </summary>
    public class SessionStateChangedEventArgs : SessionEventArgs
    {
        /// <summary>
        /// Both fields are plain storage with no checks. An unset field keeps its enum default of
        /// zero.
        /// </summary>
        private DVS_T_ConnectionType connType;
        private DVS_T_SessionState sessionState;

        public DVS_T_ConnectionType ConnectionType
        {
            get { return connType; }
            set { connType = value; }
        }

        public DVS_T_SessionState SessionState
        {
            get { return sessionState; }
            set { sessionState = value; }
        }
    }
}
