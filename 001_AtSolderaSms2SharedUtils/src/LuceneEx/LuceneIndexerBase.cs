using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using At.Soldera.Sms2.Shared.Base;
using At.Soldera.Sms2.Shared.Utils.Extensions;
using At.Soldera.Sms2.Shared.Utils.Extensions.Serialization;
using At.Soldera.Sms2.Shared.Utils.Extensions.Sys;
using At.Soldera.Sms2.Shared.Utils.Flow;
using At.Soldera.Sms2.Shared.Utils.LateBinding;

using log4net;

using Lucene.Net.Documents;
using Lucene.Net.Index;
using Lucene.Net.Search;
using Lucene.Net.Store;

using ServiceStack.Common;
using Directory = Lucene.Net.Store.Directory;

namespace At.Soldera.Sms2.Shared.Utils.LuceneEx {
    /// <summary>
    /// Indexer base class. NOT thread safe!
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "isleading",
        Justification = "This is the official lucene method name")]
    public abstract class LuceneIndexerBase<T>: IIndexer<T>
        where T: class, new()
    {
        static readonly ILog Logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Cache of reflection info for target type and properties
        /// </summary>
        protected readonly Dictionary<string, PropertyInfo> PropCache = new Dictionary<string, PropertyInfo>();

        /// <summary>
        /// Sync lock object
        /// </summary>
        protected readonly object Sync = new object();

        /// <summary>
        /// Cache id of assigned tenant
        /// </summary>
        private string tenantCacheId = "n";

        /// <summary>
        /// Constructor base
        /// </summary>
        protected LuceneIndexerBase() {
            BooleanQuery.MaxClauseCount = 99999;

            // create index store
            Store = new RAMDirectory();
            // create index writer
            Writer = new IndexWriter(Store, new IndexWriterConfig(LuceneHelpers.LuceneVersion, LuceneHelpers.Analyzer) { OpenMode = OpenMode.CREATE });
            // prepare for search etc
            ResetIndex();

            // get index type info
            IndexInfo = IndexTypeSettings.Get<T>();
            IndexingActions = IndexInfo.FieldInfos.ToIndexingActions<T>();

            // create query builder
            QueryBuilder = new LuceneQueryBuilder(IndexInfo);
        }

        /// <summary>
        /// Index type info
        /// </summary>
        protected virtual IndexTypeSettings IndexInfo {
            get;
            set;
        }

        /// <summary>
        /// Gets the indexing field actions
        /// </summary>
        protected virtual List<IndexingAction<T>> IndexingActions {
            get;
            set;
        }

        protected virtual ILuceneQueryBuilder QueryBuilder {
            get;
            set;
        }

        /// <summary>
        /// Lucene RAM store/dir
        /// </summary>
        protected RAMDirectory Store {
            get;
            set;
        }

        /// <summary>
        /// Lucene index reader
        /// </summary>
        protected IndexReader Reader {
            get;
            set;
        }

        /// <summary>
        /// Lucene index writer
        /// </summary>
        protected IndexWriter Writer {
            get;
            set;
        }

        /// <summary>
        /// Lucene index searcher
        /// </summary>
        protected IndexSearcher Searcher {
            get;
            set;
        }

        /// <summary>
        /// Current id of the filter object
        /// </summary>
        protected byte[] CurrentFilter {
            get;
            set;
        }

        /// <summary>
        /// Current search results
        /// </summary>
        protected TopDocs Hits {
            get;
            set;
        }

        /// <summary>
        /// Adds multiple documents to the Lucene index without changing any data in the target store
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <param name="items">The items.</param>
        protected virtual void AddDocuments(IndexWriter writer, IList<T> items) {
            if ((writer != null) && items.HasItems())
                items.AsParallel().ForAll(i => writer.AddDocument(this.IndexItem(i)));
        }

        /// <summary>
        /// Deletes multiple documents from the Lucene index without changing any data in the target store
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <param name="items">The items.</param>
        protected virtual void DeleteDocuments(IndexWriter writer, IList<T> items) {
            if ((writer != null) && items.HasItems())
                items.AsParallel().ForAll(i => writer.DeleteDocuments(this.GetCacheIdTerm(i)));
        }

        /// <summary>
        /// Updates multiple documents on the Lucene index without changing any data in the target store
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <param name="items">The items.</param>
        protected virtual void UpdateDocuments(IndexWriter writer, IList<T> items) {
            if ((writer != null) && items.HasItems())
                items.AsParallel().ForAll(i => writer.UpdateDocument(this.GetCacheIdTerm(i), this.IndexItem(i)));
        }

        /// <summary>
        /// Create a Document object for Lucene index.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns>
        /// New document
        /// </returns>
        protected abstract Document IndexItem(T item);

        /// <summary>
        /// Loads the data into the target RAMDirectory
        /// </summary>
        /// <param name="data">The data.</param>
        /// <param name="isMaster">if set to <c>true</c> [is master].</param>
        /// <param name="compressed">if set to <c>true</c> [compressed].</param>
        protected virtual ExecResult LoadInternal(byte[] data, bool isMaster, bool compressed = false) {
            var result = new ExecResult();
            var sw = new Stopwatch();

            sw.Start();
            try {
                lock(this.Sync) {
                    if ((data != null) && compressed)
                        data = data.Decompress(CompressionType.GZip);

                    if (data != null) {
                        // need to clear current index early
                        Logger.InfoFormatFast("ReaderCount: {0}, SearcherCount: {1}", this.GetDocumentCount(), this.Searcher.IndexReader.MaxDoc);

                        // dispose of old in-memory data stores
                        if (!isMaster) {
                            this.CurrentFilter = null;
                            this.Hits = null;

                            this.Reader.DisposeOf();
                            this.Writer.DisposeOf();

                            this.Store.DisposeOf();
                            this.Store = new RAMDirectory();
                        }
                        // unpack data
                        data.FromBin<Dictionary<string, byte[]>>().CopyFiles(this.Store);

                        if (!isMaster)
                            // create index writer
                            this.Writer = new IndexWriter(this.Store, new IndexWriterConfig(LuceneHelpers.LuceneVersion, LuceneHelpers.Analyzer));
                        this.ResetSearch();

                        Logger.InfoFormatFast("ReaderCount: {0}, SearcherCount: {1}", this.GetDocumentCount(), this.Searcher.IndexReader.MaxDoc);
                    } else
                        Logger.WarnFast("Lucene index data is null");
                }
            } catch(FileNotFoundException) {
                // empty index, no document loads
                Logger.WarnFast("Empty lucene index in redis");
            } catch(Exception ex) {
                Logger.ErrorFast("Exception loading index", ex);
                result.Errors.Add(ex);
                throw;
            } finally {
                sw.Stop();
                result.Duration = sw.Elapsed.TotalSeconds;
            }
            return result;
        }

        /// <summary>
        /// Gets the unique identifier for a single T item into a term
        /// </summary>
        /// <param name="item">The item.</param>
        protected Term GetCacheIdTerm(T item) {
            return new Term("cacheid", LateBindingCache.Instance.GetProperty<string>(item, "CacheId"));
        }

        /// <summary>
        /// Create a Lucene query based on the SMS filter request
        /// </summary>
        /// <param name="filter">The filter.</param>
        /// <param name="tenant">Tenant cacheid </param>
        /// <returns>
        /// Lucene query
        /// </returns>
        protected virtual Query CreateQuery(Filter filter, string tenant) {
            var isEmpty = (filter == null) || (filter.RootCriterion == null) ||
                          ((filter.RootCriterion is JunctionCriterion) &&
                           !((JunctionCriterion) filter.RootCriterion).Criteria.HasItems());
            var hasTenant = !string.IsNullOrEmpty(tenant) && (tenant != "n");
            var tenantids = new[] { "n", (tenant ?? string.Empty).Replace(" ", string.Empty) }.Distinct().ToArray();

            // get tenant criterion
            var tenantCrit = Criterion.Exact("mtag", tenantids, null);
            // query result
            Query result = null;

            if(isEmpty) {
                // for bogus/empty query add dummy where term
                var dummyCrit = Criterion.Exact(LuceneHelpers.DummyField, LuceneHelpers.DummyValue, null);
                result = this.QueryBuilder.CreateQuery(Filter.Create().And().Add(!hasTenant ? dummyCrit : tenantCrit).Query);
            } else if(hasTenant)
                // for non-empty query with tenant add tenant criterion to filter
                if(filter.RootCriterion is ConjunctionCriterion) {
                    ((ConjunctionCriterion) filter.RootCriterion).Add(tenantCrit);
                    result = this.QueryBuilder.CreateQuery(filter);
                } else
                    // wrap term in a new root term
                    result = this.QueryBuilder.CreateQuery(Filter.Create()
                                                                 .And()
                                                                 .Add(filter.RootCriterion)
                                                                 .Add(tenantCrit)
                                                                 .Query);
            else result = this.QueryBuilder.CreateQuery(filter);

            return result;
        }

        /// <summary>
        /// Create sort object from LSO sort request
        /// </summary>
        /// <param name="sorting">The sorting.</param>
        protected virtual Sort CreateSort(ISortOrder sorting) {
            var culture = new CultureFieldComparerSource(this.IndexInfo.Culture ?? CultureInfo.CurrentUICulture);
            var sort = new Sort(sorting.SortFields
                                       .Select(i => new SortField(i.ToLuceneString(), culture,
                                                                  i.Direction.ToLuceneSort()))
                                       .ToArray());

            return sort;
        }

        /// <summary>
        /// Number of document in the RAM store
        /// </summary>
        public virtual int GetDocumentCount() {
            var docCnt = 0;

            try {
                if(this.Store != null) {
                    using(var tmp = DirectoryReader.Open(this.Store))
                        docCnt = tmp.NumDocs;
                }
            } catch {
                docCnt = 0;
            }

            return docCnt;
        }

        /// <summary>
        /// Adds default sorting if not specified
        /// </summary>
        /// <param name="sorting">The sorting.</param>
        protected virtual ISortOrder AddDefaultSorting(ISortOrder sorting) {
            SortOrder defaultSort = this.IndexInfo.DefaultSortOrder;

            sorting = sorting ?? new SortOrder();
            var fieldsHash = sorting.SortFields.Select(i => i.Name).Distinct().ToHashSet();

            // no custom sorting, needs default
            foreach(var sort in defaultSort.SortFields.Where(sort => !fieldsHash.Contains(sort.Name)))
                sorting.Add(sort);

            return sorting;
        }

        /// <summary>
        /// Gets lucene sort column type enum from sort order info
        /// </summary>
        protected virtual int GetSortField(SortBase sort) {
            IndexFieldSettings tmp = null;
            var sortableCol = -1;

            // get type for field
            if(this.IndexInfo.FieldInfos.TryGetValue(sort.Name.ToLower(), out tmp)) {
                if(tmp.ValueType == typeof(short))
                    sortableCol = (int)SortFieldType.INT16;
                else if(tmp.ValueType == typeof(int))
                    sortableCol = (int)SortFieldType.INT32;
                else if(tmp.ValueType == typeof(long))
                    sortableCol = (int)SortFieldType.INT64;
                else if(tmp.ValueType == typeof(float))
                    sortableCol = (int)SortFieldType.SINGLE;
                else if((tmp.ValueType == typeof(double)) || (tmp.ValueType == typeof(decimal)))
                    sortableCol = (int)SortFieldType.DOUBLE;
                else sortableCol = (int)SortFieldType.STRING;
            } else sortableCol = (int)SortFieldType.STRING;

            return sortableCol;
        }

        protected virtual string CreateSortString(ISortOrder sorting) {
            return string.Join(",",
                               sorting.SortFields.Select(i => string.Format("{0} {1}",
                                                                            i.ToLuceneString(),
                                                                            i.Direction)));
        }

        #region methods: Clear(), Dispose(), IndexItem(), IndexReader(), IndexWriter(), Write().

        /// <summary>
        /// Removes indexed items.
        /// </summary>
        protected virtual void ResetIndex() {
            lock(this.Sync) {
                this.Writer.DeleteAll();
                this.Writer.Commit();
                this.Writer.ForceMerge(1, true);

                this.ResetSearch(false);
            }
        }

        public virtual bool IsLoaded {
            get { return (this.Store != null) && (this.Searcher != null) && (this.GetDocumentCount() > 0); }
        }

        /// <summary>
        /// Writes the index.
        /// </summary>
        /// <param name="added">The added.</param>
        /// <param name="deleted">The deleted.</param>
        /// <param name="modified">The modified.</param>
        [SuppressMessage("Gibraltar.Usage", "GAPP1200:UseMarkedMethodsSuggestion",
            Justification = "Algorithm checked")]
        public virtual ExecResult WriteIndex(IList<T> added, IList<T> deleted, IList<T> modified) {
            lock (this.Sync)
                return new ExecResult(FlowHelpers.Measured(() => {
                                                               if ((added.HasItems() || deleted.HasItems() ||
                                                                    modified.HasItems())) {
                                                                   if (this.Store != null) {
                                                                       if ((added != null) && added.Any(i => i == null)) Logger.WarnFast("NULL items in added list");

                                                                       this.AddDocuments(this.Writer, added);
                                                                       this.DeleteDocuments(this.Writer, deleted);
                                                                       this.UpdateDocuments(this.Writer, modified);
                                                                       this.Writer.ForceMerge(1, true);
                                                                       this.Writer.Commit();

                                                                       this.ResetSearch();

                                                                       Logger.InfoFormatFast("ReaderCount: {0}, SearcherCount: {1}", this.GetDocumentCount(), this.Searcher.IndexReader.MaxDoc);
                                                                   }
                                                               }
                                                               return;
                                                           }).Duration);
        }

        /// <summary>
        /// Clears the index
        /// </summary>
        [SuppressMessage("Gibraltar.Usage", "GAPP1200:UseMarkedMethodsSuggestion",
            Justification = "Algorithm checked")]
        public virtual ExecResult Clear() {
            return FlowHelpers.Measured(() => { this.ResetIndex(); });
        }

        /// <summary>
        /// Loads the specified index data.
        /// </summary>
        /// <param name="data">The index data.</param>
        /// <param name="compressed">if set to <c>true</c> [compressed].</param>
        public virtual ExecResult Load(byte[] data, bool compressed = false) {
            return this.LoadInternal(data, false, compressed);
        }

        /// <summary>
        /// Loads the master directory used as won't need to index - it's in the same thread in CF as the g-engine
        /// handling publish/subscribes etc.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <param name="compressed">if set to <c>true</c> [compressed].</param>
        public virtual ExecResult LoadMaster(byte[] data, bool compressed = false) {
            return this.LoadInternal(data, true, compressed);
        }

        [SuppressMessage("Gibraltar.Usage", "GAPP1200:UseMarkedMethodsSuggestion",
            Justification = "Algorithm checked")]
        public virtual ExecResult<bool> HasResults(SearchRequest request) {
            if(request == null)
                throw new ArgumentNullException("request");

            var query = this.CreateQuery(request.Filter != null ? request.Filter.ToProto().FromProto<Filter>() : null, this.tenantCacheId);

            return FlowHelpers.Measured(() => this.Searcher.Search(query, null, 1).TotalHits > 0);
        }

        /// <summary>
        /// Determines whether [has results] [the specified field].
        /// </summary>
        /// <param name="field">The field.</param>
        /// <param name="value">The value.</param>
        public virtual bool HasResults(string field, string value) {
            var qry = string.Format("{0}:{1}", field.ToLower(), value.ToLower());
            var query = LuceneHelpers.CreateParser().Parse(qry);

            return this.Searcher.Search(query, null, 1).TotalHits > 0;
        }

        /// <summary>
        /// Does a lucene query with paging
        /// </summary>
        /// <param name="request"></param>
        [SuppressMessage("Microsoft.Maintainability", "CA1502",
            Justification = "The complexity of this routine needs to be handled here.")]
        [SuppressMessage("Microsoft.Maintainability", "CA1506",
            Justification = "The complecity of this routine is managed with the falgged CA1502 test.")]
        public virtual ListResult<string> Search(SearchRequest request) {
            if(request == null)
                throw new ArgumentNullException("request");

            // initialize query
            var sw = new Stopwatch();
            var total = 0;

            sw.Start();

            lock(this.Sync) {
                var reqKey = request.Filter != null
                                 ? request.Filter.ToProto()
                                 : null;
                var filter = reqKey != null ? reqKey.FromProto<Filter>() : null;

                if((this.CurrentFilter == null) || (this.Hits == null) || !this.CurrentFilter.IsEqual(reqKey)) {
                    var sorting = this.AddDefaultSorting(filter != null ? filter.SortOrder : null);
                    var qry = this.CreateQuery(filter, this.tenantCacheId);
                    var sort = this.CreateSort(sorting);

                    this.Hits = this.Searcher.Search(qry, null, Int32.MaxValue, sort);
                    this.CurrentFilter = reqKey;

                    Logger.DebugFormatFast("SQL:\r\n{0}", filter != null ? filter.ToSqlString() : null);
                    Logger.DebugFormatFast("LuceneQuery:\r\n{0}::{1}", qry.ToString(), this.CreateSortString(sorting));
                }

                sw.Stop();

                // get results
                total = this.Hits.TotalHits;

                // no results or reset results
                return request.Skip >= total
                           ? new ListResult<string>(new List<string>(), total, sw.Elapsed.TotalSeconds)
                           : new ListResult<string>(
                                 Enumerable.Range((int) request.Skip, Math.Min(total - (int) request.Skip,
                                                                              (int) request.Take))
                                           .Select(i => this.Searcher.Doc(this.Hits.ScoreDocs[i].Doc).Get("cacheid"))
                                           .ToList(), total, sw.Elapsed.TotalSeconds);
            }
        }

        public virtual ListResult<string> Search(string qry, uint skip = 0, uint take = int.MaxValue) {
            var total = 0;
            // initialize query
            var sw = new Stopwatch();

            sw.Start();

            var sorting = this.AddDefaultSorting(null);
            var sort = this.CreateSort(sorting);
            var query = LuceneHelpers.CreateParser().Parse(qry);

            // get all matching docs
            var hits = this.Searcher.Search(query, null, Int32.MaxValue, sort);

            sw.Stop();

            Logger.DebugFormatFast("LuceneQuery: {0}::{1}", query, this.CreateSortString(sorting));

            // get results
            total = hits.TotalHits;
            var first = (int)Math.Min(skip, (uint)total);
            return new ListResult<string>(Enumerable.Range(first, (int)Math.Min(Math.Min(total - first, 1000), take))
                                                    .Select(i => this.Searcher.Doc(hits.ScoreDocs[i].Doc).Get("cacheid"))
                                                    .ToList(), total, sw.Elapsed.TotalSeconds);
        }

        /// <summary>
        /// Gets index of item matching request
        /// </summary>
        /// <param name="request"></param>
        [SuppressMessage("Microsoft.Maintainability", "CA1502",
            Justification = "The complexity of this routine needs to be handled here.")]
        [SuppressMessage("Microsoft.Maintainability", "CA1506",
            Justification = "The complexity of this routine needs to be handled here.")]
        [SuppressMessage("Gibraltar.Usage", "GAPP1200:UseMarkedMethodsSuggestion",
            Justification = "Algorithm checked")]
        public ExecResult<int> IndexOf(SearchRequest request, string cacheId) {
            if(request == null)
                throw new ArgumentNullException("request");

            var result = -1;
            // initialize query
            var sw = new Stopwatch();

            sw.Start();

            lock(this.Sync) {
                var reqKey = request.Filter != null
                                 ? request.Filter.ToProto()
                                 : null;
                var filter = reqKey != null ? reqKey.FromProto<Filter>() : null;

                if((this.CurrentFilter == null) || (this.Hits == null) || !this.CurrentFilter.IsEqual(reqKey)) {
                    var sorting = this.AddDefaultSorting(filter != null ? filter.SortOrder : null);
                    var qry = this.CreateQuery(filter, this.tenantCacheId);
                    var sort = this.CreateSort(sorting);

                    this.Hits = this.Searcher.Search(qry, null, Int32.MaxValue, sort);
                    this.CurrentFilter = reqKey;

                    Logger.DebugFormatFast("SQL:\r\n{0}", filter != null ? filter.ToSqlString() : null);
                    Logger.DebugFormatFast("LuceneQuery:\r\n{0}::{1}", qry.ToString(), this.CreateSortString(sorting));
                }

                for(var i = 0; i < this.Hits.TotalHits; i++)
                    if(cacheId.Equals(this.Searcher.Doc(this.Hits.ScoreDocs[i].Doc).Get("cacheid"))) {
                        result = i;
                        break;
                    }

                sw.Stop();
                return new ExecResult<int>(result, sw.Elapsed.TotalSeconds);
            }
        }

        /// <summary>
        /// Gets distinct field values
        /// </summary>
        /// <param name="name">Valid property name for <typeparamref name="T"/></param>
        [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502",
            Justification = "The complexity of this routine needs to be handled here.")]
        [SuppressMessage("Microsoft.Maintainability", "CA1506",
            Justification = "The complexity of this routine needs to be handled here.")]
        [SuppressMessage("Gibraltar.Usage", "GAPP1200:UseMarkedMethodsSuggestion",
            Justification = "Algorithm checked")]
        public virtual ListResult<string> GetDistinct(string name) {
            if (string.IsNullOrWhiteSpace(name))
                throw new ArgumentException("name");

            if(this.Searcher == null)
                throw new InvalidOperationException("Indexer not ready");

            var result = FlowHelpers.Measured<IList<string>>(() => {                                                  
                // create object query and get object ids                                          
                var query = LuceneHelpers.CreateParser().Parse(LuceneHelpers.DummyQuery);
                var hits = this.Searcher.Search(query, null, Int32.MaxValue);

                // create field query keys, remove duplicates and sort results                                            
                var field = string.Format("{0}_value", name.ToLower());
                var values = Enumerable.Range(0, hits.TotalHits)
                                       .Select(i => this.Searcher.Doc(hits.ScoreDocs[i].Doc).Get(field)).Distinct()
                                       .OrderBy(i => i);
                return values.ToList();                                                       
            });

            return new ListResult<string>(result.Value, result.Value.Count, result.Duration);
        }

        /// <summary>
        /// Serialize the in-memory RAMDirectory as a byte array
        /// </summary>
        /// <param name="compressed">if set to <c>true</c> [compressed].</param>
        [SuppressMessage("Microsoft.Usage", "CA2201:DoNotRaiseReservedExceptionTypes", Justification = "Log/rethrow")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Log/rethrow")]
        public virtual ExecResult<byte[]> Serialize(bool compressed = false) {
            byte[] result;
            var sw = new Stopwatch();

            sw.Start();
            try {
                // write index to byte array
                lock(this.Sync) {
                    result = compressed ? this.Store.ToFiles().ToBin(CompressionType.GZip) : this.Store.ToFiles().ToBin(CompressionType.None);

                    Logger.InfoFormatFast("ReaderCount: {0}, SearcherCount: {1}", this.GetDocumentCount(), this.Searcher.IndexReader.MaxDoc);
                }
            } catch(Exception ex) {
                Logger.ErrorFast("Exception serializing index.", ex);
                throw;
            } finally {
                sw.Stop();
            }
            return new ExecResult<byte[]>(result, sw.Elapsed.TotalSeconds);
        }

        /// <summary>
        /// Prepares lucene searchers
        /// </summary>
        /// <param name="dummySearch"></param>
        public virtual void ResetSearch(bool dummySearch = true) {
            // reset cache
            this.CurrentFilter = null;
            this.Hits = null;

            // clean up old objects
            this.Reader.DisposeOf();

            // build reader/searcher
            this.Reader = DirectoryReader.Open(this.Store);
            this.Searcher = new IndexSearcher(this.Reader);

            // warm up the searcher with a first query
            if(dummySearch)
                this.Search("man");
        }

        #endregion

        /// <summary>
        /// Sets the tenant cache id
        /// </summary>
        /// <param name="cacheId">Tenant cacheid</param>
        public void SetTenantCacheId(string cacheId) {
            this.tenantCacheId = cacheId ?? "n";

            this.ResetSearch();
        }
    }
}
