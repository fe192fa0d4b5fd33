/*
 * Carries a database replication request with the inherited message and session. A handler sets
 * Result once it has processed the request.
 */
namespace Dvs.Comm
{
    /// <summary>
    //     SOLDERA 2.3
    ///     An ICS peer may request evaluation of many filtered rec­ords. 
    /// </summary>
    public class MessageDbReplRequestEventArgs : MessageEventArgs
    {
        private DVS_T_DB_Repl_Request dbReplRequest;

        public DVS_T_DB_Repl_Request DbReplRequest
        {
            get { return dbReplRequest; }
            set { dbReplRequest = value; }
        }
    }
}
