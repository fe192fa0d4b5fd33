/*
 * Exercises the filter model both ways. A Filter built from criteria is rendered as Lucene text
 * and as SQL, then turned into a Lucene BooleanQuery using field settings, and Lucene
 * BooleanQueries are turned back into criteria. The second test round-trips lambda expressions
 * through FilterSerializer text and evaluates the compiled results, covering captured locals,
 * array literals and DateTime constants.
 */
using System;
using System.Linq;
using At.Soldera.Sms2.Shared.Utils;
using At.Soldera.Sms2.Shared.Utils.LuceneEx;
using Lucene.Net.Index;
using Lucene.Net.Search;
using Filter = At.Soldera.Sms2.Shared.Utils.LuceneEx.Filter;
using Xunit;

namespace Utils.Tests
{
    public class FilterTests
    {
        [Fact]
        public void FilterRendersAndBecomesAQuery()
        {
            var filter = Filter.Create();
            // And() opens a conjunction, and Not() negates only the Contains criterion.
            filter.And().Add(Criterion.Exact("City", "Wien")).Add(Criterion.Contains("Name", "gate").Not());
            filter.OrderByDesc("City");
            var lucene = filter.ToLuceneString();
            Assert.Contains("city", lucene);
            // Field names come out lower-cased, and the negated criterion shows up as a "-"
            // prefix.
            Assert.Contains("-", lucene);
            var sql = filter.ToSqlString();
            Assert.Contains("[City] = 'Wien'", sql);
            Assert.Contains("ORDER BY", sql);

            // The builder only knows the fields registered here, and both are registered as
            // exact-match fields.
            var settings = new IndexTypeSettings(typeof(Place)).AddFieldInfo("City", IndexSearchTypes.Exact).AddFieldInfo("Name", IndexSearchTypes.Exact);
            var query = (BooleanQuery)new LuceneQueryBuilder(settings).CreateQuery(filter);
            // The query has one clause per criterion. The exact criterion becomes a term with its
            // value lower-cased. The negated Contains becomes a nested BooleanQuery whose second
            // clause is MUST_NOT.
            Assert.Equal(2, query.Clauses.Count);
            Assert.Equal("city:wien", query.Clauses[0].Query.ToString());
            var negated = (BooleanQuery)query.Clauses[1].Query;
            Assert.Equal(Occur.MUST_NOT, negated.Clauses[1].Occur);

            // MUST clauses map to a JunctionCriterion, SHOULD clauses to a DisjunctionCriterion,
            // and a MUST_NOT clause to a FilterCriterion with IsNot set.
            var back = new BooleanQuery { { new TermQuery(new Term("city", "wien")), Occur.MUST }, { new TermQuery(new Term("rank", "3")), Occur.MUST } }.ToCriterion();
            Assert.Equal(2, ((JunctionCriterion)back).Criteria.Count);
            var either = new BooleanQuery { { new TermQuery(new Term("city", "wien")), Occur.SHOULD }, { new TermQuery(new Term("city", "graz")), Occur.SHOULD } }.ToCriterion();
            Assert.Equal(2, Assert.IsType<DisjunctionCriterion>(either).Criteria.Count);
            var without = new BooleanQuery { { new TermQuery(new Term("city", "wien")), Occur.MUST }, { new TermQuery(new Term("rank", "3")), Occur.MUST_NOT } }.ToCriterion();
            Assert.True(((FilterCriterion)((JunctionCriterion)without).Criteria.Last()).IsNot);
            // For this input, applying both cache id conversions and then replacing '~' with '/'
            // gives back the original text.
            Assert.Equal("a/b", "a/b".ToLuceneCacheId().ToRedisCacheId().Replace('~', '/'));
        }

        [Fact]
        public void FilterSerializerRoundTripsAnExpression()
        {
            var serializer = new FilterSerializer<Func<Place, bool>>();
            // Combines a comparison, a negated method call and a cast in one expression that is
            // stored as text.
            var text = serializer.Serialize(p => p.Rank > 5 && !p.City.StartsWith("W") && (long)p.Rank != 10);
            var filter = serializer.Deserialize(text);
            Assert.True(filter(new Place { City = "Graz", Rank = 7 }));
            Assert.False(filter(new Place { City = "Wien", Rank = 7 }));
            Assert.False(filter(new Place { City = "Graz", Rank = 10 }));
            // Malformed text yields null rather than an exception.
            Assert.Null(serializer.Deserialize("<broken"));

            var minRank = 5;
            var prefix = "G";
            // The values of the captured locals survive the text round trip. Rank 5 fails because
            // the comparison is strict.
            var captured = serializer.Deserialize(serializer.Serialize(p => p.Rank > minRank && p.City.StartsWith(prefix)));
            Assert.True(captured(new Place { City = "Graz", Rank = 7 }));
            Assert.False(captured(new Place { City = "Graz", Rank = 5 }));
            var ranks = serializer.Deserialize(serializer.Serialize(p => new[] { 3, 22 }.Contains(p.Rank)));
            Assert.True(ranks(new Place { Rank = 22 }));
            Assert.False(ranks(new Place { Rank = 7 }));
            var dates = new FilterSerializer<Func<DateTime, bool>>();
            // The comparison is strict, so the constant's own day evaluates to false.
            var before = dates.Deserialize(dates.Serialize(d => d < new DateTime(2016, 1, 1)));
            Assert.True(before(new DateTime(2015, 12, 31)));
            Assert.False(before(new DateTime(2016, 1, 1)));
        }
    }
}
