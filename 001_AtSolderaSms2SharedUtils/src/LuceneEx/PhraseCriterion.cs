/*
 * A criterion that matches a phrase in a named field and renders itself two ways: as a Lucene
 * query string with the phrase in quotes, and as a SQL LIKE clause that finds the value anywhere
 * in the column.
 */
using System;
using System.Runtime.Serialization;

namespace At.Soldera.Sms2.Shared.Utils.LuceneEx
{
    [DataContract]
    [Serializable]
    public class PhraseCriterion : FilterCriterion
    {
        public PhraseCriterion()
        {

        }

        public PhraseCriterion(string name, string value, Filter query = null, bool isNot = false)
            : base(name, value, query, isNot)
        { }

        public static PhraseCriterion Create(string name, string value, bool isNot = false)
        {
            return new PhraseCriterion(name, value, null, isNot);
        }

        public static PhraseCriterion Create(Filter query, string name, string value, bool isNot = false)
        {
            return new PhraseCriterion(name, value, query, isNot);
        }

        public override string ToLuceneString()
        {
            // Example: Name "City", Value "New York", negated gives the base prefix followed by
            // -(city:"new york").
            return string.Format("{0}{1}({2}:\"{3}\")", base.ToLuceneString(), (IsNot ? "-" : string.Empty), Name.ToLower(), Value.ToLower());
        }

        protected override string GetSqlClause()
        {
            // Doubling "]" keeps the name inside the brackets; for "City" and "New York" the
            // clause is ([City] LIKE '%New York%').
            var name = (this.Name ?? string.Empty).Replace("]", "]]");
            var value = EscapeLike(this.Value ?? string.Empty);
            return (!IsNot) ? string.Format("([{0}] LIKE '%{1}%')", name, value) : string.Format("([{0}] NOT LIKE '%{1}%')", name, value);
        }
    }
}
