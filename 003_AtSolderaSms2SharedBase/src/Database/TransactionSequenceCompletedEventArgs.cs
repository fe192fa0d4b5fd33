/*
 * Event data carrying the integer id of a transaction sequence that completed;
 * TransactionCompletedEventArgs builds on it.
 */
using System;

namespace At.Soldera.Sms2.Shared.Base.Database
{
    public class TransactionSequenceCompletedEventArgs : EventArgs
    {
        public int TransactionSequenceId { get; private set; }

        public TransactionSequenceCompletedEventArgs(int transactionSequenceId)
        {
            this.TransactionSequenceId = transactionSequenceId;
        }
    }
}
