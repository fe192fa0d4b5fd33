/*
 * Builds a real Lucene index of four Place objects through a small LuceneIndexerBase subclass. It
 * checks searching, sorting, paging, tenant-scoped requests, distinct values, incremental updates,
 * serialization and clearing. Results come back as CacheId values, so the assertions compare id
 * order. The single test runs in steps, and each step reads the index state that earlier adds,
 * deletes and updates left behind.
 */
using System.Collections.Generic;
using System.Linq;
using At.Soldera.Sms2.Shared.Utils.Extensions.Serialization;
using At.Soldera.Sms2.Shared.Utils.LuceneEx;
using Lucene.Net.Documents;
using Xunit;

namespace Utils.Tests
{
    /// <summary>
    /// Sample item also used by FilterTests. CacheId serves as the index key.
    /// </summary>
    public class Place
    {
        public string CacheId { get; set; }
        public string City { get; set; }
        public int Rank { get; set; }
        public string Tenant { get; set; }
    }

    /// <summary>An indexer as a program writes one: key, dummy and tenant fields, then the configured fields.</summary>
    public class PlaceIndexer : LuceneIndexerBase<Place>
    {
        /// <summary>
        /// Runs before the first PlaceIndexer is used, so the settings exist by the time
        /// IndexingActions is read. The default sort is by City.
        /// </summary>
        static PlaceIndexer()
        {
            IndexTypeSettings.Add<Place>(new IndexTypeSettings(typeof(Place), Sorting.OrderBy("City"))
                .AddFieldInfo("CacheId", IndexSearchTypes.Key)
                .AddFieldInfo("City", IndexSearchTypes.Exact | IndexSearchTypes.Sort | IndexSearchTypes.Value | IndexSearchTypes.CaseSensitive)
                .AddFieldInfo("Rank", IndexSearchTypes.Exact | IndexSearchTypes.Sort, typeof(int)));
        }

        protected override Document IndexItem(Place item)
        {
            var doc = new Document();
            // Every document gets the same dummy field, so a raw query on it matches the whole
            // index.
            doc.Add(new StringField(LuceneHelpers.DummyField, LuceneHelpers.DummyValue, Field.Store.NO));
            // The tenant tag falls back to "n" when the item has no tenant.
            doc.Add(new StringField("mtag", item.Tenant ?? "n", Field.Store.NO));
            foreach (var action in IndexingActions)
                action.Action(item, doc, action.PropertyName, action.Sort);
            return doc;
        }
    }

    public class LuceneIndexerTests
    {
        public LuceneIndexerTests()
        {
            // Forces the one-time indexing and serialization setup before any indexer is built.
            Startup.Ensure();
        }

        static readonly Place[] Places =
        {
            new Place { CacheId = "1", City = "Wien", Rank = 100 },
            new Place { CacheId = "2", City = "Linz Land", Rank = 22 },
            new Place { CacheId = "3", City = "Graz", Rank = 3 },
            new Place { CacheId = "4", City = "Ötz", Rank = 7 },
        };

        static List<string> Find(PlaceIndexer indexer, Filter filter, uint skip = 0, uint take = int.MaxValue)
        {
            return indexer.Search(SearchRequest.Create(filter, skip, take)).Value.ToList();
        }

        [Fact]
        public void IndexesSearchesSortsAndPages()
        {
            var indexer = new PlaceIndexer();
            // In the calls shown, the first argument adds items, the second removes them and the
            // third replaces items by key.
            indexer.WriteIndex(Places, null, null);
            Assert.Equal(4, indexer.GetDocumentCount());

            // Default City order: Graz (3), Linz Land (2), Ötz (4), Wien (1). Ö sorts after L and
            // before W.
            Assert.Equal(new[] { "3", "2", "4", "1" }, Find(indexer, Filter.Create()));
            // Skip 1 and take 1 return only the second item in City order.
            Assert.Equal(new[] { "2" }, Find(indexer, Filter.Create(), 1, 1));
            Assert.Equal(new[] { "2" }, Find(indexer, Filter.Create().And().Add(Criterion.Exact("City", "Linz Land")).Query));
            Assert.Equal(new[] { "2" }, Find(indexer, Filter.Create().And().Add(Criterion.CaseSensitiveExact("City", "Linz Land")).Query));
            // A case-sensitive exact match fails on lower case, while plain Exact matches "wien"
            // regardless of case.
            Assert.Empty(Find(indexer, Filter.Create().And().Add(Criterion.CaseSensitiveExact("City", "linz land")).Query));
            Assert.Equal(new[] { "2" }, Find(indexer, Filter.Create().And().Add(Criterion.StartsWith("City", "Linz L")).Query));
            Assert.Equal(new[] { "3", "2", "4" }, Find(indexer, Filter.Create().And().Add(Criterion.Exact("City", "wien").Not()).Query));
            // Numeric Rank order is 3, 7, 22, 100, which gives ids 3, 4, 2 and 1.
            Assert.Equal(new[] { "3", "4", "2", "1" }, Find(indexer, Filter.Create().OrderBy("Rank")));
            // Between includes the lower bound 3. Rank 100 lies outside 3 to 50.
            Assert.Equal(new[] { "3", "2", "4" }, Find(indexer, Filter.Create().And().Add(Criterion.Between("Rank", "3", "50")).Query));
            Assert.Equal(new[] { "2" }, Find(indexer, Filter.Create().And().Add(Criterion.Phrase("City", "Linz Land")).Query));
            Assert.Equal(new[] { "2" }, indexer.Search("city:linz*", 0, 5).Value.ToList());
            Assert.Equal(new[] { "2" }, indexer.Search("dummy:d", 1, 1).Value.ToList());

            var filter = Filter.Create().And().Add(Criterion.Exact("City", "graz")).Query;
            // Sets a tenant cache id before the requests. The same request is asked twice, and the
            // filter still holds its single criterion afterwards.
            indexer.SetTenantCacheId("t1");
            Assert.True(indexer.HasResults(SearchRequest.Create(filter)).Value);
            Assert.True(indexer.HasResults(SearchRequest.Create(filter)).Value);
            Assert.Single(((JunctionCriterion)filter.RootCriterion).Criteria);
            // The filter is given its target type before the protobuf round trip, and the SQL it
            // renders must not change.
            filter.TargetType = typeof(Place);
            Assert.Equal(filter.ToSqlString(), filter.ToProto().FromProto<Filter>().ToSqlString());
            Assert.Equal(new[] { "Graz", "Linz Land", "Ötz", "Wien" }, indexer.GetDistinct("City").Value);
            // Id "1" (Wien) is last of four in default order, at zero-based position 3.
            Assert.Equal(3, indexer.IndexOf(SearchRequest.Create(Filter.Create()), "1").Value);

            // Removes Wien and replaces id 2 with Steyr, leaving Graz, Ötz and Steyr in City
            // order.
            indexer.WriteIndex(null, new[] { Places[0] }, new[] { new Place { CacheId = "2", City = "Steyr", Rank = 22 } });
            Assert.Equal(new[] { "3", "4", "2" }, Find(indexer, Filter.Create()));
            // The value is matched in lower case against the updated City.
            Assert.True(indexer.HasResults("city", "steyr"));

            var copy = new PlaceIndexer();
            // A fresh indexer loaded from the serialized index returns the same results.
            copy.Load(indexer.Serialize(true).Value, true);
            Assert.Equal(new[] { "3", "4", "2" }, Find(copy, Filter.Create()));
            copy.Clear();
            Assert.Equal(0, copy.GetDocumentCount());
        }
    }
}
