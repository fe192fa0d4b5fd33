/*
 * Base arguments that carry the event's session. Every other args class here derives from it.
 */
using System;

namespace Dvs.Comm
{
    /// <summary>
    /// Basic session event arguments.
    /// </summary>
    public class SessionEventArgs : EventArgs
    {
        private DvsSession session;

        public DvsSession Session
        {
            get { return session; }
            set { session = value; }
        }
    }
}
