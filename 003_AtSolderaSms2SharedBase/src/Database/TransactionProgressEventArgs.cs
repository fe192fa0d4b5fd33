/*
 * Event data that wraps a single ProgressStatus for a running transaction.
 */
using System;

namespace At.Soldera.Sms2.Shared.Base.Database
{
    public class TransactionProgressEventArgs : EventArgs
    {
        public ProgressStatus ProgressStatus { get; private set; }

        public TransactionProgressEventArgs(ProgressStatus progressStatus)
        {
            this.ProgressStatus = progressStatus;
        }
    }
}
