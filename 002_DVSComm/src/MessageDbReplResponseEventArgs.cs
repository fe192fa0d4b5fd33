/*
 * Carries a database replication response, the counterpart of the replication request args, with
 * the inherited message, session and handling result.
 */
namespace Dvs.Comm
{
    /// <summary>
    //     SOLDERA 2.3
    ///     An ICS peer responds to a transmit request from another ICS peer. 
    /// </summary>
    public class MessageDbReplResponseEventArgs : MessageEventArgs
    {
        private DVS_T_DB_Repl_Response dbReplResponse;

        public DVS_T_DB_Repl_Response DbReplResponse
        {
            get { return dbReplResponse; }
            set { dbReplResponse = value; }
        }
    }
}
