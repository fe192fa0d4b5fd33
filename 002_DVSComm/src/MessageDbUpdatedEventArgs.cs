/*
 * Carries a notice of the sender's last database operation, exposed as DbUpdated, plus the
 * inherited message, session and handling result.
 */
namespace Dvs.Comm
{
    /// <summary>
    //     SOLDERA 2.3
    ///     An ICS peer informs another ICS peer about the last database operation performed by itself. 
    /// </summary>
    public class MessageDbUpdatedEventArgs : MessageEventArgs
    {
        private DVS_T_Db_Updated dbUpdated;

        public DVS_T_Db_Updated DbUpdated
        {
            get { return dbUpdated; }
            set { dbUpdated = value; }
        }
    }
}
