/*
 * Carries table version data, exposed as DbVersion, along with the inherited message, session and
 * a Result that starts as UNHANDLED.
 */
namespace Dvs.Comm
{
    /// <summary>
    //     SOLDERA 2.3
    ///     An ICS peer responds to a version message request to get version information 
    ///     for a DVS table from another ICS peer if its version is lower. 
    /// </summary>
    public class MessageDbVersionEventArgs : MessageEventArgs
    {
        private DVS_T_DB_Version dbVersion;

        public DVS_T_DB_Version DbVersion
        {
            get { return dbVersion; }
            set { dbVersion = value; }
        }
    }
}
