/*
 * Event data for a replication run: its Guid, the current stage, a free-text note and a
 * percentage. The values are set once in the constructor and only read afterwards. PercentDone is
 * a plain int with no range check.
 */
using System;

namespace At.Soldera.Sms2.Shared.Base.Database
{
    public class ReplicationEventArgs : EventArgs
    {
        public ReplicationEventArgs(
            Guid replicationId,
            ReplicationProgressStatus status,
            string information,
            int percentDone)
        {
            this.ReplicationId = replicationId;
            this.Status = status;
            this.Information = information;
            this.PercentDone = percentDone;
        }

        public Guid ReplicationId { get; private set; }

        public ReplicationProgressStatus Status { get; private set; }

        public string Information { get; private set; }

        public int PercentDone { get; private set; }
    }

    /// <summary>
    /// The last two values report a failure at the source or the target database. The other values
    /// name the check, read, write and done stages.
    /// </summary>
    public enum ReplicationProgressStatus
    {
        CheckSourceDatabase,

        CheckTargetDatabase,

        ReadTable,

        ReadComplete,

        WriteTable,

        Done,

        ErrorSourceDatabase,

        ErrorTargetDatabase
    }
}
