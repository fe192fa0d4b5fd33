/*
 * Keeps an ordered list of SortBase entries and joins their Lucene or SQL renderings, in insertion
 * order, into one sort clause.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace At.Soldera.Sms2.Shared.Utils.LuceneEx
{
    [Serializable]
    [DataContract]
    public class SortOrder : ISort, ISortOrder
    {
        public SortOrder()
        {
            SortFields = new List<SortBase>();
        }

        [DataMember(Order = 1)]
        public IList<SortBase> SortFields { get; set; }

        /// <summary>
        /// Each adder appends to SortFields and returns this, so calls chain; duplicate names are
        /// not checked.
        /// </summary>
        public virtual SortOrder Add(SortBase item)
        {
            SortFields.Add(item);
            return this;
        }

        public virtual SortOrder AddRange(IEnumerable<SortBase> range)
        {
            foreach (var item in range)
            {
                SortFields.Add(item);
            }

            return this;
        }

        public SortOrder Add(string name)
        {
            SortFields.Add(new SortAscending(name));
            return this;
        }

        public SortOrder AddDesc(string name)
        {
            SortFields.Add(new SortDescending(name));
            return this;
        }

        /// <summary>
        /// Entries are joined with ", ", e.g. "a_sort, b_sort"; direction is not part of this text.
        /// </summary>
        public string ToLuceneString()
        {
            return string.Format("{0}", String.Join(", ", SortFields.Select(i => i.ToLuceneString())));
        }

        /// <summary>
        /// Example: Add("A").AddDesc("B") gives "ORDER BY [A] ASC, [B] DESC"; an empty list gives
        /// just "ORDER BY ".
        /// </summary>
        public virtual string ToSqlString()
        {
            return string.Format("ORDER BY {0}", string.Join(", ", SortFields.Select(i => i.ToSqlString())));
        }
    }
}
