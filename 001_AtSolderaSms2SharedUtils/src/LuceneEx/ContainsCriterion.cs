/*
 * Substring criterion that renders as a Lucene wildcard clause *value* or as a SQL LIKE '%value%'.
 * Negation becomes a leading minus in Lucene or NOT LIKE in SQL.
 */
using System;
using System.Runtime.Serialization;

namespace At.Soldera.Sms2.Shared.Utils.LuceneEx
{
    [Serializable]
    [DataContract]
    public class ContainsCriterion : FilterCriterion
    {
        public ContainsCriterion()
        {
        }

        public ContainsCriterion(string name, string value, Filter query = null, bool isNot = false)
            : base(name, value, query, isNot)
        {
        }

        public static ContainsCriterion Create(string name, string value, bool isNot = false)
        {
            return new ContainsCriterion(name, value, null, isNot);
        }

        public static ContainsCriterion Create(Filter query, string name, string value, bool isNot = false)
        {
            return new ContainsCriterion(name, value, query, isNot);
        }

        /// <summary>
        /// Both name and value are lowercased for Lucene, so "Title" with "Abc" gives
        /// "(title:*abc*)". The base prefix comes first when the criterion is root and negated.
        /// </summary>
        public override string ToLuceneString()
        {
            return string.Format(
                                 @"{0}{1}({2}:*{3}*)",
                                 base.ToLuceneString(),
                                 IsNot ? "-" : string.Empty,
                                 Name.ToLower(),
                                 Value.ToLower());
        }

        /// <summary>
        /// Unlike the Lucene form, the value keeps its case. EscapeLike makes wildcards literal, so
        /// "50%_off" gives "([Title] LIKE '%50[%][_]off%')".
        /// </summary>
        protected override string GetSqlClause()
        {
            return string.Format(
                                 @"([{0}]{1} LIKE '%{2}%')",
                                 Name == null ? null : Name.Replace("]", "]]"),
                                 IsNot ? " NOT" : string.Empty,
                                 EscapeLike(Value));
        }
    }
}
