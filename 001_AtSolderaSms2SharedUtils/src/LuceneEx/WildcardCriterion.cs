/*
 * Filter criterion for patterns that use "*" as wildcard, passed to Lucene as written and to SQL
 * as a LIKE pattern.
 */
using System;
using System.Runtime.Serialization;

namespace At.Soldera.Sms2.Shared.Utils.LuceneEx
{
    [Serializable]
    [DataContract]
    public class WildcardCriterion : FilterCriterion
    {
        public WildcardCriterion()
        {
        }

        public WildcardCriterion(string name, string value, Filter query = null, bool isNot = false)
            : base(name, value, query, isNot)
        {
        }

        public static WildcardCriterion Create(string name, string value, bool isNot = false)
        {
            return new WildcardCriterion(name, value, null, isNot);
        }

        public static WildcardCriterion Create(Filter query, string name, string value, bool isNot = false)
        {
            return new WildcardCriterion(name, value, query, isNot);
        }

        /// <summary>
        /// The lowercased Value is the whole pattern, with no "*" appended as in
        /// StartsWithCriterion; e.g. "Title" and "ca*m" give "(title:ca*m)" after the base text, or
        /// "-(title:ca*m)" when IsNot.
        /// </summary>
        public override string ToLuceneString()
        {
            return string.Format("{0}{1}({2}:{3})",
                                    base.ToLuceneString(),
                                    IsNot ? "-" : string.Empty,
                                    Name.ToLower(),
                                    Value.ToLower()
                                );
        }

        /// <summary>
        /// Each "*" becomes "%" and each single quote is doubled for the SQL literal, e.g. "O'Ne*"
        /// gives "([Name] LIKE 'O''Ne%')"; Value is not passed through EscapeLike here.
        /// </summary>
        protected override string GetSqlClause()
        {
            var name = Name != null ? Name.Replace("]", "]]") : null;

            if (!IsNot)
                return string.Format("([{0}] LIKE '{1}')",
                    name,
                    Value.Replace("*", "%").Replace("'", "''"));
            else
                return string.Format("([{0}] NOT LIKE '{1}')",
                    name,
                    Value.Replace("*", "%").Replace("'", "''"));
        }
    }
}
