/*
 * Filter criterion matching field values that begin with a given text, as a Lucene prefix query or
 * a SQL LIKE with a trailing %.
 */
using System;
using System.Runtime.Serialization;

namespace At.Soldera.Sms2.Shared.Utils.LuceneEx
{
    [Serializable]
    [DataContract]
    public class StartsWithCriterion : FilterCriterion
    {
        public StartsWithCriterion()
        {
        }

        public StartsWithCriterion(string name, string value, Filter query = null, bool isNot = false)
            : base(name, value, query, isNot)
        {
        }

        public static StartsWithCriterion Create(string name, string value, bool isNot = false)
        {
            return new StartsWithCriterion(name, value, null, isNot);
        }

        public static StartsWithCriterion Create(Filter query, string name, string value, bool isNot = false)
        {
            return new StartsWithCriterion(name, value, query, isNot);
        }

        /// <summary>
        /// Appends to the base text an optional "-" for negation and "(name:value*)" with both
        /// parts lowercased, e.g. name "Title" and value "Cam" give "(title:cam*)" after the base
        /// part.
        /// </summary>
        public override string ToLuceneString()
        {
            return string.Format("{0}{1}({2}:{3}*)",
                                    base.ToLuceneString(),
                                    IsNot ? "-" : string.Empty,
                                    Name.ToLower(),
                                    Value.ToLower()
                                );
        }

        /// <summary>
        /// The value goes through EscapeLike and the name has "]" doubled before being bracketed;
        /// IsNot switches LIKE to NOT LIKE, e.g. "([Title] NOT LIKE 'Cam%')" when EscapeLike leaves
        /// "Cam" unchanged.
        /// </summary>
        protected override string GetSqlClause()
        {
            var value = EscapeLike(Value);
            var name = Name != null ? Name.Replace("]", "]]") : null;

            if (!IsNot)
                return string.Format("([{0}] LIKE '{1}%')",
                    name,
                    value);
            else
                return string.Format("([{0}] NOT LIKE '{1}%')",
                   name,
                   value);
        }
    }
}
