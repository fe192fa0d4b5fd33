/*
 * Result of a database query: a call Id, the returned DataTable and an error text. Success is true
 * when the error text is null or empty, whatever Result holds.
 */
using System;
using System.Data;

namespace At.Soldera.Sms2.Shared.Base.Database
{
    public class QueryCompletedEventArgs : EventArgs
    {
        public bool Success { get; private set; }

        public DataTable Result { get; private set; }

        public string DatabaseException { get; private set; }

        public Guid Id { get; private set; }

        public QueryCompletedEventArgs(Guid id, DataTable result, string databaseException)
        {
            this.Id = id;
            this.Result = result;
            this.Success = string.IsNullOrEmpty(databaseException);
            this.DatabaseException = databaseException;
        }
    }
}
