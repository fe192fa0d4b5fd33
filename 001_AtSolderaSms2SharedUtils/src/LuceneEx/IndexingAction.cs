/*
 * Pairs a field-writing delegate with the property it reads and a sort flag; ToIndexingActions
 * builds these for each configured field.
 */
using System;

using Lucene.Net.Documents;

namespace At.Soldera.Sms2.Shared.Utils.LuceneEx
{
    public class IndexingAction<T>
    {
        public IndexingAction(Action<T, Document, string, bool> action, string propertyName, bool sort)
        {
            Action = action;
            PropertyName = propertyName;
            Sort = sort;
        }

        public Action<T, Document, string, bool> Action { get; set; }

        public string PropertyName { get; set; }

        public bool Sort { get; set; }
    }
}
