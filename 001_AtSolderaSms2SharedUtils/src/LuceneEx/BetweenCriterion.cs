/*
 * Range criterion that stores the lower bound in the inherited Value and adds Upper. It renders
 * both bounds as a Lucene range clause or as a SQL BETWEEN, lowercasing them in both forms.
 */
using System;
using System.Runtime.Serialization;

namespace At.Soldera.Sms2.Shared.Utils.LuceneEx
{
    [Serializable]
    [DataContract]
    public class BetweenCriterion : FilterCriterion
    {
        public BetweenCriterion()
        {
        }

        public BetweenCriterion(string name, string lower, string upper, Filter query = null, bool isNot = false)
            : base(name, lower, query, isNot)
        {
            Upper = upper;
        }

        [DataMember(Order = 24)]
        public string Upper { get; set; }

        /// <summary>
        /// Read-only alias of Value, so the lower bound is serialized only once, under the base
        /// member.
        /// </summary>
        [IgnoreDataMember]
        public string Lower { get { return Value; } }

        public static BetweenCriterion Create(string name, string lower, string upper, bool isNot = false)
        {
            return new BetweenCriterion(name, lower, upper, null, isNot);
        }

        public static BetweenCriterion Create(Filter query, string name, string lower, string upper, bool isNot = false)
        {
            return new BetweenCriterion(name, lower, upper, query, isNot);
        }

        /// <summary>
        /// With Name "Year" and bounds "2000" and "2010" this yields "(year:[2000 TO 2010])". A
        /// negated criterion gets a leading minus, and also the base prefix when it is root.
        /// </summary>
        public override string ToLuceneString()
        {
            return string.Format(@"{0}{1}({2}:[{3} TO {4}])",
                                   base.ToLuceneString(),
                                   IsNot ? "-" : string.Empty, 
                                   Name.ToLower(), 
                                   Lower.ToLower(), 
                                   Upper.ToLower());
        }

        protected override string GetSqlClause()
        {
            // Closing brackets are doubled so a name like "a]b" stays inside the quoting as
            // [a]]b]. Both bounds are lowercased before quoting, as in the Lucene form.
            var column = Name == null ? null : Name.Replace("]", "]]");
            var lower = ToSqlLiteral(Lower.ToLower());
            var upper = ToSqlLiteral(Upper.ToLower());

            return IsNot
                       ? string.Format(@"NOT ([{0}] BETWEEN {1} AND {2})", column, lower, upper)
                       : string.Format(@"([{0}] BETWEEN {1} AND {2})", column, lower, upper);
        }

        /// <summary>
        /// Doubles inner single quotes and then wraps the text in single quotes, so "O'Neil"
        /// becomes 'O''Neil'.
        /// </summary>
        private static string ToSqlLiteral(string value)
        {
            return "'" + value.Replace("'", "''") + "'";
        }    
    }
}
