/*
 * Translates a Filter's criterion tree into a Lucene Query and dispatches each node by its runtime
 * type. Conjunctions become MUST clauses and disjunctions SHOULD clauses. Leaf criteria are
 * lowercased and aimed at the field variants LuceneHelpers writes: the main field, _space for
 * values containing spaces, _case for case-sensitive matches and _range for integer ranges. Range
 * queries read the field's value type from the IndexTypeSettings held by the base class.
 */
using System;
using System.Linq;

using Lucene.Net.Search;
using Lucene.Net.Index;
using Lucene.Net.QueryParsers.Classic;

using At.Soldera.Sms2.Shared.Utils.Extensions;


namespace At.Soldera.Sms2.Shared.Utils.LuceneEx
{
    public class LuceneQueryBuilder : AbstractLuceneQueryBuilder
    {
        public LuceneQueryBuilder(IndexTypeSettings indexInfo) : base(indexInfo)
        {

        }
        
        #region CreateLuceneQuery

        /// <summary>
        /// An unmatched criterion type leaves the query null.
        /// </summary>
        private Query CreateQuery(CriterionBase criterion)
        {
            Query querySpecific = null;
            
            if (criterion is DisjunctionCriterion)
            {
                querySpecific = this.CreateQuery((DisjunctionCriterion)criterion);
            }                
            else if (criterion is ConjunctionCriterion)
            {
                querySpecific = this.CreateQuery((ConjunctionCriterion)criterion);
            }
            else if (criterion is ExactCriterion)
            {
                querySpecific = this.CreateQuery((ExactCriterion)criterion);
            }
            else if (criterion is ContainsCriterion)
            {
                querySpecific = this.CreateQuery((ContainsCriterion)criterion);
            }
            else if (criterion is StartsWithCriterion)
            {
                querySpecific = this.CreateQuery((StartsWithCriterion)criterion);
            }
            else if (criterion is EndsWithCriterion)
            {
                querySpecific = this.CreateQuery((EndsWithCriterion)criterion);
            }
            else if (criterion is WildcardCriterion)
            {
                querySpecific = this.CreateQuery((WildcardCriterion)criterion);
            }
            else if (criterion is BetweenCriterion)
            {
                querySpecific = this.CreateQuery((BetweenCriterion)criterion);
            }
            else if (criterion is PhraseCriterion)
            {
                querySpecific = this.CreateQuery((PhraseCriterion)criterion);
            }

            var filterCriterion = criterion as FilterCriterion;
            // A purely negative BooleanQuery matches nothing in Lucene, so a negated leaf is
            // expressed as "all documents" minus its query; junction criteria are not checked for
            // negation here.
            if (filterCriterion != null && filterCriterion.IsNot)
            {
                return new BooleanQuery { { new MatchAllDocsQuery(), Occur.MUST }, { querySpecific, Occur.MUST_NOT } };
            }
            return querySpecific;
        }

        private Query CreateQuery(DisjunctionCriterion logical)
        {            
            var query = new BooleanQuery();
            // A null or empty group yields an empty BooleanQuery, which matches no documents.
            if (logical != null && logical.Criteria.HasItems())
            {
                foreach (var criterion in logical.Criteria)
                {
                    // With only SHOULD clauses, a document must match at least one child.
                    query.Add(this.CreateQuery(criterion), Occur.SHOULD);
                }
            }
            return query;
        }

        private Query CreateQuery(ConjunctionCriterion logical)
        {            
            var query = new BooleanQuery();
            
            if (logical != null && logical.Criteria.HasItems())
            {
                foreach (var criterion in logical.Criteria)
                {
                    query.Add(this.CreateQuery(criterion), Occur.MUST);
                }
            }

            return query;
        }


        private Query CreateQuery(ExactCriterion filter)
        {
            var name = filter.Name.ToLower();
            // Mirrors AddIndexString: "New York" becomes the term name:"newyork". The
            // case-sensitive branch uses the unchanged value on name_case, which AddIndexCase
            // writes.
            var value = filter.Value.ToLower().Replace(" ", string.Empty);

            TermQuery query =  (filter.CaseSensitive == false)
                ? new TermQuery(new Term(name, value))
                : new TermQuery(new Term(string.Format("{0}_case", name), filter.Value));

            return query;
        }

        private Query CreateQuery(ContainsCriterion filter)
        {
            var name = filter.Name.ToLower();
            var value = string.Format("*{0}*", filter.Value.ToLower());

            // A value without spaces searches the main field, where spaces were removed at index
            // time, so "*wyo*" matches "newyork". A value like "new yo" searches name_space as
            // "*new_yo*", because AddIndexString replaced spaces with underscores there.
            WildcardQuery query = !(filter.Value.Contains(" "))
                ? new WildcardQuery(new Term(name, value))
                : new WildcardQuery(new Term(string.Format("{0}_space", name), value.Replace(" ", "_")));

            return query;
        }
        

        private Query CreateQuery(StartsWithCriterion filter)
        {
            var name = filter.Name.ToLower();
            var value = string.Format("{0}*", filter.Value.ToLower());

            WildcardQuery query = !(filter.Value.Contains(" "))
                ? new WildcardQuery(new Term(name, value))
                : new WildcardQuery(new Term(string.Format("{0}_space", name), value.Replace(" ", "_")));
                        
            return query;
        }

        private Query CreateQuery(EndsWithCriterion filter)
        {
            var name = filter.Name.ToLower();
            var value = string.Format("*{0}", filter.Value.ToLower());

            WildcardQuery query = !(filter.Value.Contains(" "))
                ? new WildcardQuery(new Term(name, value))
                : new WildcardQuery(new Term(string.Format("{0}_space", name), value.Replace(" ", "_")));
                        
            return query;
        }

        private Query CreateQuery(WildcardCriterion filter)
        {
            var name = filter.Name.ToLower();
            var value = filter.Value.ToLower();

            WildcardQuery query = !(filter.Value.Contains(" "))
                ? new WildcardQuery(new Term(name, value))
                : new WildcardQuery(new Term(string.Format("{0}_space", name), value.Replace(" ", "_")));

            return query;
        }
        
        private Query CreateQuery(BetweenCriterion filter)
        {
            // The lookup uses the lowercased name, as AddFieldInfo stored it, and throws
            // KeyNotFoundException if the field is not configured.
            var info = IndexInfo.FieldInfos[filter.Name.ToLower()];
            if (info.ValueType.IsNatural())
            {
                // Bounds are padded like NaturalFormat: Lower "5" and Upper "120" become an
                // inclusive range from "00000000000005" to "00000000000120" on name_range;
                // non-numeric bounds make long.Parse throw.
                var lowerString = long.Parse(filter.Lower).ToString("0000000000000#");
                var upperString = long.Parse(filter.Upper).ToString("0000000000000#");
                var rangeString = string.Format("{0}_range", filter.Name.ToLower());
                return TermRangeQuery.NewStringRange(rangeString, lowerString, upperString, true, true);
            }
            else
            {
                // Other types compare lowercased strings on the main field, with both ends
                // inclusive.
                return TermRangeQuery.NewStringRange(filter.Name.ToLower(), filter.Lower.ToLower(), filter.Upper.ToLower(), true, true);
            }
        }
        
        
        private Query CreateQuery(PhraseCriterion filter)
        {
            // Builds a single term with the spaces removed, the same form as Exact, not a
            // positional phrase query.
            var query = new TermQuery(new Term(filter.Name.ToLower(), filter.Value.ToLower().Replace(" ", string.Empty)));

            return query;
        }


        public override Query CreateQuery(Filter filter)
        {
            // The public entry point; the whole translation starts at the filter's root criterion.
            return CreateQuery(filter.RootCriterion);
        }


        #endregion
    }
}
