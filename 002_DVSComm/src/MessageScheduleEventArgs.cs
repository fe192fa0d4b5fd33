/*
 * Message arguments that add schedule data, exposed as Schedule, to the inherited message, session
 * and handling result.
 */
namespace Dvs.Comm
{
    /// <summary>
    /// Message event arguments for schedule data.
    /// </summary>
    public class MessageScheduleEventArgs : MessageEventArgs
    {
        private DVS_T_Schedule schedule;

        public DVS_T_Schedule Schedule
        {
            get { return schedule; }
            set { schedule = value; }
        }
    }
}
