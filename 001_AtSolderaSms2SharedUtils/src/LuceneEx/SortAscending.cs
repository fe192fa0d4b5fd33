/*
 * Ascending sort on one field, rendered as a Lucene sort field name or as a bracket-quoted SQL
 * ORDER BY term.
 */
using System;
using System.Runtime.Serialization;

namespace At.Soldera.Sms2.Shared.Utils.LuceneEx
{
    [Serializable]
    [DataContract]
    public class SortAscending : SortBase
    {
        public SortAscending()
        {
            Direction = SortDirections.Asc;
        }

        public SortAscending(string name)
            : base(name)
        {
            Direction = SortDirections.Asc;
        }

        /// <summary>
        /// The Lucene form carries no direction, only the lowercased name plus "_sort", e.g. "Name"
        /// gives "name_sort".
        /// </summary>
        public override string ToLuceneString()
        {
            return string.Format("{0}_sort", Name.ToLower());
        }

        /// <summary>
        /// Closing brackets are doubled so "a]b" stays one quoted identifier: "[a]]b] ASC".
        /// </summary>
        public override string ToSqlString()
        {
            return string.Format("[{0}] ASC", EscapeIdentifier(Name));
        }

        private static string EscapeIdentifier(string name)
        {
            return name != null ? name.Replace("]", "]]") : null;
        }
    }
}
