/*
 * Carries an archive action record, exposed as ArchiveAction, together with the inherited message
 * and session. Handlers report their outcome through Result.
 */
namespace Dvs.Comm
{
    /// <summary>
    //     SOLDERA 2.3
    ///     The same data is deleted from the database of the other ICS peer.
    /// </summary>
    public class MessageStoreArchiveActionEventArgs : MessageEventArgs
    {
        private DVS_T_ArchiveAction archiveAction;

        public DVS_T_ArchiveAction ArchiveAction
        {
            get { return archiveAction; }
            set { archiveAction = value; }
        }
    }
}
