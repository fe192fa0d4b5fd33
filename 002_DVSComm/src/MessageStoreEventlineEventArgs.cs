/*
 * Carries an event line record, exposed as Eventline, plus the inherited message, session and a
 * Result that defaults to UNHANDLED.
 */
namespace Dvs.Comm
{
    /// <summary>
    //     SOLDERA 2.3
    ///     The same data is stored in the database of the other ICS peer. 
    /// </summary>
    public class MessageStoreEventlineEventArgs : MessageEventArgs
    {
        private DVS_T_EventLine eventline;

        public DVS_T_EventLine Eventline
        {
            get { return eventline; }
            set { eventline = value; }
        }
    }
}
