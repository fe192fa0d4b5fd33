/*
 * Result of a non-query database call: a call Id, the affected row count and an error text.
 * Success is derived from the error text, not passed in.
 */
using System;

namespace At.Soldera.Sms2.Shared.Base.Database
{
    public class NonQueryCompletedEventArgs : EventArgs
    {
        public bool Success { get; private set; }

        public int RowsAffected { get; private set; }

        public string DatabaseException { get; private set; }

        public Guid Id { get; private set; }

        public NonQueryCompletedEventArgs(Guid id, int rowsAffected, string databaseException)
        {
            this.Id = id;
            this.RowsAffected = rowsAffected;
            // A null or empty error text counts as success. The row count is stored as given
            // either way.
            this.Success = string.IsNullOrEmpty(databaseException);
            this.DatabaseException = databaseException;
        }
    }
}
