using At.Soldera.Sms2.Shared.DynamicObjects.Element;
using At.Soldera.Sms2.Shared.DynamicObjects.Message;
using System;

/*!
* This is the namespace of all interface classes that can
* be used to implement business logic for specifically configured
* Sms2."Client" instances.
*/
namespace At.Soldera.Sms2.Shared.Interfaces
{

    /// <summary>
    /// Generisches interface für den Zugriff auf die History-Datenbank
    /// </summary>
    public interface IDbHistArchive<out TArchiveEvent>
        where TArchiveEvent : class, IArchiveEntry, new()
    {
        bool IsConnected { get; }

        IArchiveEntryFactory<TArchiveEvent> Factory { get; }

        void Connect(int maxnoofoperations, string databasename);

        long GetLuceneTotalCount(string luceneIndexBaseDirectory, DateTime from, DateTime to);

        void Disconnect();

        bool AddArchiveEntry(IArchiveEntry entry);

        bool DropCollection(string collectionname);

        long GetTotalCount<T>();

        long GetTotalCountFromDateRange(DateTime from, DateTime to);

        long GetTotalCount<T>(string collectionname, string databasename = null);

        /// <summary>
        /// Adds the <see cref="IArchiveEntry"/> to the logbook operations.
        /// </summary>
        /// <param name="entry">The logbook entry.</param>
        bool AddToLogbookOperations(IArchiveEntry entry);

        /// <summary>
        /// Occurs, when the connection to the current endpoint has been connected or disconnected.
        /// </summary>
        event EventHandler OnlineChanged;
    }
}
