/*
 * Carries a DVS_T_InitSmsComm payload, exposed as InitSmsComm, plus the inherited message, session
 * and handling result. Assignment stores the payload with no checks.
 */
namespace Dvs.Comm
{
    /// <summary>
    //     SOLDERA 2.3
    ///      An SMS-ICS peer add/replace/update the initial digital signal processor of the specified camera. 
    /// </summary>
    public class MessageInitSmsCommEventArgs : MessageEventArgs
    {
        private DVS_T_InitSmsComm initSmsComm;
        public DVS_T_InitSmsComm InitSmsComm
        {
            get { return initSmsComm; }
            set { initSmsComm = value; }
        }
    }
}
