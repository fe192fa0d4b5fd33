/*
 * Leaf criterion over one field name and value, with a negation flag. Subclasses build the clause
 * text, while this base supplies the Lucene root-negation prefix and SQL LIKE escaping.
 */
using System;
using System.Runtime.Serialization;

namespace At.Soldera.Sms2.Shared.Utils.LuceneEx
{
    [Serializable]
    [DataContract]
    [KnownType(typeof(ExactCriterion))]
    [KnownType(typeof(ContainsCriterion))]
    [KnownType(typeof(StartsWithCriterion))]
    [KnownType(typeof(EndsWithCriterion))]
    [KnownType(typeof(WildcardCriterion))]
    [KnownType(typeof(PhraseCriterion))]
    [KnownType(typeof(BetweenCriterion))]
    public abstract class FilterCriterion : CriterionBase
    {
        protected FilterCriterion()
        {
        }

        protected FilterCriterion(string name, string value, Filter query = null, bool isNot = false)
        {
            Query = query;
            Name = name;
            Value = value;
            IsNot = isNot;
            // Starts as root. JunctionCriterion.Add clears this when the criterion is nested, so
            // only a standalone leaf emits its own prefix.
            IsRoot = true;
        }

        [DataMember(Order = 21)]
        public string Name { get; set; }

        [DataMember(Order = 22)]
        public string Value { get; set; }

        [DataMember(Order = 23)]
        public bool IsNot { get; set; }

        public virtual FilterCriterion Not()
        {
            // Mutates this instance and returns it for chaining; only the IsNot setter turns
            // negation off again.
            IsNot = true;
            return this;
        }

        public override string ToLuceneString()
        {
            // A Lucene query made only of prohibited clauses matches nothing, so a standalone
            // negated leaf gets DummyQuery ANDed in front of its minus clause.
            return (IsRoot && IsNot) ? String.Format("{0} AND ", LuceneHelpers.DummyQuery) : String.Empty;
        }

        public override string ToSqlString()
        {
            return GetSqlClause();
        }

        protected abstract string GetSqlClause();

        /// <summary>
        /// The value as text of a LIKE pattern: quotes doubled, and the LIKE wildcards [, % and _ matched as themselves.
        /// </summary>
        protected static string EscapeLike(string value)
        {
            // The [ is replaced first so the brackets added for % and _ are not escaped again;
            // "a_b%'" becomes "a[_]b[%]''".
            return value == null ? null : value.Replace("'", "''").Replace("[", "[[]").Replace("%", "[%]").Replace("_", "[_]");
        }
    }
}
