/*
 * Pairs a sender object with a collection-changed argument so both travel as one value.
 */
using System.Collections.Specialized;

namespace At.Soldera.Sms2.Shared.Base.Database
{
    public class DBChanges
    {
        public object DBSender { get; set; }

        public NotifyCollectionChangedEventArgs Changes { get; set; }
    }
}
