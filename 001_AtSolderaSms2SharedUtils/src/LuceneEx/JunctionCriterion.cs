/*
 * Inner node of the criterion tree. It keeps child criteria and joins their Lucene or SQL text
 * with the operator a subclass supplies, adding parentheses when there is more than one child.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using At.Soldera.Sms2.Shared.Utils.Extensions;

namespace At.Soldera.Sms2.Shared.Utils.LuceneEx
{
    [Serializable]
    [DataContract]
    [KnownType(typeof(ConjunctionCriterion))]
    [KnownType(typeof(DisjunctionCriterion))]
    public abstract class JunctionCriterion : CriterionBase
    {
        protected JunctionCriterion()
        {
            Criteria = new List<CriterionBase>();
        }

        protected JunctionCriterion(Filter query)
        {
            Query = query;
            Criteria = new List<CriterionBase>();
        }

        protected JunctionCriterion(IEnumerable<CriterionBase> range)
        {
            IsRoot = true;
            // Copies the sequence as given; unlike Add, it leaves each child's IsRoot and Query
            // unchanged.
            Criteria = range == null ? new List<CriterionBase>() : new List<CriterionBase>(range);
        }

        [IgnoreDataMember]
        protected abstract string Operator { get; }

        [DataMember(Order = 31)]
        public IList<CriterionBase> Criteria { get; set; }

        [IgnoreDataMember]
        public sealed override Filter Query
        {
            get { return QueryProtected; }
            // Sealed override that also hands the same Filter to the children, so nested leaves
            // report the same Settings.
            internal set
            {
                QueryProtected = value;
                if(Criteria.HasItems())
                    Criteria.ForAll(i => i.Query = value);
            }
        }

        public virtual JunctionCriterion Add(CriterionBase criterion)
        {
            if (criterion != null)
            {
                // A nested leaf must not emit its own root-negation prefix; the outermost junction
                // adds one for the whole group instead.
                criterion.IsRoot = false;
                Criteria.Add(criterion);
            }

            return this; // fluent api
        }

        public virtual JunctionCriterion AddRange(IEnumerable<CriterionBase> range)
        {
            foreach (var criterion in range)
                Add(criterion);

            return this; // fluent api
        }

        public override string ToLuceneString()
        {
            if (Criteria == null || Criteria.Count == 0)
                return null;

            // Two children "(a:x)" and "-(b:y)" under AND give "((a:x) AND -(b:y))", while a lone
            // child is left without added parentheses.
            var format = Criteria.Count == 1 ? "{0}" : "({0})";
            var str = string.Format(format, string.Join(Operator, Criteria.Select(i => i.ToLuceneString())));

            // When this node is root and Criterion.HasNegationCriterion reports a negated child,
            // the result becomes "((dummy:d) AND ((a:x) AND -(b:y)))".
            return IsRoot && Criterion.HasNegationCriterion(Criteria) ? string.Format("((dummy:d) AND {0})", str) : str;
        }

        public override string ToSqlString()
        {
            // A nested empty junction yields null. A root with an empty list falls through,
            // sqlClauses stays empty, and the result is an empty string.
            if (Criteria == null || Criteria.Count == 0)
                if (!IsRoot)
                {
                    return null;
                }

            var sqlClauses = new List<string>();

            var result = string.Join(Operator, Criteria.Select(i => i.ToSqlString()));
            var criteriaFormat = Criteria.Count == 1 ? "{0}" : "({0})";
            // sqlClauses holds at most one entry, so the newline join never inserts a break, and a
            // blank joined result is dropped.
            if (Criteria != null && Criteria.Count > 0)
                sqlClauses.Add(string.IsNullOrWhiteSpace(result) ? null : string.Format(criteriaFormat, result));

            return string.Join(System.Environment.NewLine, sqlClauses.Where(i => i != null));
        }
    }
}
