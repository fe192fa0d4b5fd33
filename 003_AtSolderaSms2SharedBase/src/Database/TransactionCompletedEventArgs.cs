/*
 * Completion data for one transaction, adding a transaction Guid, an error text and a Success flag
 * to the sequence number set by the base class.
 */
using System;

namespace At.Soldera.Sms2.Shared.Base.Database
{
    public class TransactionCompletedEventArgs : TransactionSequenceCompletedEventArgs
    {
        public bool Success { get; private set; }

        public string DatabaseException { get; private set; }

        public Guid TransactionId { get; private set; }

        public TransactionCompletedEventArgs(Guid transactionId, string databaseException, int transactionSequenceId)
            : base(transactionSequenceId)
        {
            this.TransactionId = transactionId;
            // A null error is stored as an empty string, so DatabaseException is never null.
            // Success is judged on the original argument, so an empty string gives Success false
            // with an empty DatabaseException; read Success, not the text, to learn the outcome.
            this.DatabaseException = databaseException ?? string.Empty;
            this.Success = databaseException == null;
        }
    }
}
