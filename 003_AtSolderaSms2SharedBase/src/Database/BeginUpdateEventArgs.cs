/*
 * Event data that lists the table names whose update is beginning.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace At.Soldera.Sms2.Shared.Base.Database
{
    public class BeginUpdateEventArgs : EventArgs
    {
        private readonly List<string> tables;

        public ReadOnlyCollection<string> Tables => tables.AsReadOnly();

        /// <summary>
        /// Copies the caller's list, so later changes to it are not seen here; a null list gives an
        /// empty Tables. Each read of Tables wraps the private copy in a new read-only view.
        /// </summary>
        public BeginUpdateEventArgs(List<string> tables)
        {
            this.tables = new List<string>();
            if (tables != null)
            {
                this.tables.AddRange(tables);
            }
        }
    }
}
