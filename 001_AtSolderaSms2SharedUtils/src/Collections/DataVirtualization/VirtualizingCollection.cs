/*
 * Presents a very large data source as a read-only list of DataWrapper items and fetches
 * fixed-size pages only when they are read. Reading an index requests the page holding it plus its
 * neighbours. Those pages stay strongly referenced in keepAlivePages until the next read, and
 * every other page is reachable only through weak references keyed by page index and a
 * per-generation GUID, so the garbage collector can reclaim them. Count is loaded lazily on the
 * dispatcher thread and is refreshed from the overall count each page fetch reports. A
 * VirtualCollectionChanged event from the source drops the whole cache, starts a new key
 * generation, raises Reset notifications and reloads the count. Every mutating member throws
 * NotSupportedException.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Threading;
using At.Soldera.Sms2.Shared.Utils.Extensions;
using At.Soldera.Sms2.Shared.Utils.Observable;

namespace At.Soldera.Sms2.Shared.Utils.Collections.DataVirtualization
{
    /// <summary>
    /// Represents a <see cref="IList{T}"/>,
    /// suitable for scenarios where a very large number of data items may exist, but only a few need to be accessed at any one time.
    /// </summary>
    /// <typeparam name="T">The type of data item contained in the collection.</typeparam>
    public class VirtualizingCollection<T> : IList<DataWrapper<T>>, IVirtualizingCollection, IList, INotifyPropertyChanged, INotifyCollectionChanged, IDisposable
        where T : class
    {
        /// <summary>
        /// Holds CountNotLoaded until the first read of Count or a reset reload, and 0 while a load
        /// is running, so a reentrant read returns 0 instead of starting a second load.
        /// </summary>
        private int count = CountNotLoaded;
        /// <summary>
        /// Strong references to the most recently read window; the indexer replaces its contents on
        /// every read, which lets earlier pages fall back to the weak cache and be collected.
        /// </summary>
        private readonly List<DataPage<T>> keepAlivePages = new List<DataPage<T>>();
        /// <summary>
        /// Page cache keyed by index and generation; entries whose page was collected are removed
        /// lazily, by TryGetPage or by PageOnDisposing.
        /// </summary>
        private readonly Dictionary<DataPageKey, WeakReference<DataPage<T>>> weakPages = new Dictionary<DataPageKey, WeakReference<DataPage<T>>>();
        /// <summary>
        /// Generation part of every DataPageKey; EmptyCache replaces it, so keys built before a
        /// reset never match keys built after it.
        /// </summary>
        private Guid hashKey = Guid.NewGuid();
        /// <summary>
        /// Keys that TryGetPage removed after finding their page collected; PageOnDisposing
        /// consumes them so the dead page's later callback cannot remove an entry re-created under
        /// the same key.
        /// </summary>
        private readonly HashSet<DataPageKey> accessRemovedWeakPages = new HashSet<DataPageKey>();
        private const int CountNotLoaded = -2;
        private IDisposable virtualCollectionChangedSubscription;
        protected readonly IVirtualizedData<T> VirtualizedData;
        private readonly int pageSize;
        private DeferObservable<System.Reactive.EventPattern<VirtualCollectionChangedEventArgs>> deferObservable;

        protected Dispatcher Dispatcher { get; private set; }

        public VirtualizingCollection(IVirtualizedData<T> virtualizedData, int pageSize, Dispatcher dispatcher = null)
        {
            VirtualizedData = virtualizedData;
            this.pageSize = pageSize;
            Init(dispatcher);
        }

        protected virtual void Init(Dispatcher dispatcher = null)
        {
            // Falls back to the dispatcher of the constructing thread, so all cache work runs on
            // the thread that built the collection unless one is passed in.
            Dispatcher = dispatcher ?? Dispatcher.CurrentDispatcher;
            // The source event is bound by name through Observable.FromEventPattern, and every
            // notification passes through the deferring wrapper before reaching
            // HandleVirtualizedCollectionChanged; the wrapper is kept so DeferRefresh can hand out
            // its handle.
            virtualCollectionChangedSubscription = (deferObservable = System.Reactive.Linq.Observable.FromEventPattern<VirtualCollectionChangedEventArgs>(VirtualizedData, "VirtualCollectionChanged").ObservableDefer()).Subscribe(i =>
            {
                HandleVirtualizedCollectionChanged(i.EventArgs);
            });
        }

        public virtual void Dispose()
        {
            // Nulling each field turns a repeated Dispose into a no-op for that resource; after
            // Dispose, DeferRefresh has no wrapper to call.
            if (deferObservable != null)
            {
                deferObservable.Dispose();
                deferObservable = null;
            }

            if (virtualCollectionChangedSubscription != null)
            {
                virtualCollectionChangedSubscription.Dispose();
                virtualCollectionChangedSubscription = null;
            }

            // Also starts a new key generation, so page callbacks still queued for old keys match
            // nothing.
            EmptyCache();
        }

        public IDisposable DeferRefresh()
        {
            return deferObservable.Defer();
        }

        protected virtual void HandleVirtualizedCollectionChanged(VirtualCollectionChangedEventArgs eventArgs)
        {
            if (eventArgs == null)
                return;

            // InvokeIfRequired blocks the raising thread until the whole reset has finished on the
            // dispatcher thread.
            Dispatcher.InvokeIfRequired(() =>
            {
                // Marked unloaded before the notifications, so a listener that reads Count during
                // the Reset gets a fresh load rather than the stale value.
                count = CountNotLoaded;
                EmptyCache();
                OnVirtualCollectionChanged(new VirtualCollectionChangedEventArgs {Reset = true});
                FireCollectionReset();

                // A listener may already have read Count and loaded it; then the load is not
                // repeated. Setting 0 first means LoadCount raises PropertyChanged only if the new
                // count differs from 0.
                if (count == CountNotLoaded)
                {
                    count = 0;
                    LoadCount();
                }

                OnVirtualCollectionResetted();
            });
        }

        public int PageSize { get { return pageSize; } }

        public int Count
        {
            get
            {
                // The outer check avoids a dispatcher round-trip once loaded; the inner check
                // repeats it because a call queued earlier may have loaded the count meanwhile.
                if (count == CountNotLoaded)
                {
                    Dispatcher.InvokeIfRequired(() =>
                    {
                        if (count == CountNotLoaded)
                        {
                            count = 0;
                            LoadCount();
                        }
                    });
                }
                return count;
            }
            protected set
            {
                if (count != value)
                {
                    count = value;
                    OnPropertyChanged("Count");
                }
            }
        }


        public DataWrapper<T> this[int index]
        {
            get
            {
                // Determine which page and offset within page
                int pageIndex = index / PageSize;
                // Example: index 250 with PageSize 100 gives page 2, offset 50.
                int pageOffset = index % PageSize;

                // Dropping the old window here is what releases its pages to the weak cache; only
                // the window about to be requested stays strongly held.
                keepAlivePages.Clear();
                // Request primary and surrounding pages	
                var pagesIndiciesInWindow = GetPageWindow(pageIndex);
                keepAlivePages.AddRange(RequestPages(pagesIndiciesInWindow));

                // First always finds a match, because GetPageWindow yields the requested index
                // first and RequestPages returns one page per index.
                return keepAlivePages
                    .First(p => p.PageIndex == pageIndex)
                    .Items[pageOffset];
            }
            set { throw new NotSupportedException(); }
        }

        object IList.this[int index]
        {
            get { return this[index]; }
            set { throw new NotSupportedException(); }
        }

        #region IEnumerable<T>
        public IEnumerator<DataWrapper<T>> GetEnumerator()
        {
            // Count is re-read on each pass and every element goes through the indexer, so a full
            // enumeration fetches every page, and Count may change mid-loop when a fetch reports a
            // new overall count.
            for (var i = 0; i < Count; i++)
            {
                yield return this[i];
            }
        }
        #endregion

        #region IEnumerable
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
        #endregion

        #region IList<T>
        public void Add(DataWrapper<T> item)
        {
            throw new NotSupportedException();
        }

        int IList.Add(object value)
        {
            throw new NotSupportedException();
        }


        bool IList.Contains(object value)
        {
            // A null or a value of another type returns false without searching.
            if (value as DataWrapper<T> == null)
                return false;
            return Contains((DataWrapper<T>)value);
        }

        public bool Contains(DataWrapper<T> item)
        {
            // Only pages still alive are searched, so an item on a page never loaded or already
            // collected reports false.
            return Pages.Any(page => page.Items.Contains(item));
        }

        public void Clear()
        {
            throw new NotSupportedException();
        }

        int IList.IndexOf(object value)
        {
            return value is DataWrapper<T> ? IndexOf((DataWrapper<T>)value) : -1;
        }


        public int IndexOf(DataWrapper<T> item)
        {
            foreach (var page in Pages)
            {
                int indexOf = page.Items.IndexOf(item);
                if (indexOf != -1)
                {
                    // Example: page 3, offset 7, PageSize 100 gives 307.
                    return PageSize * (page.PageIndex) + indexOf;
                }
            }
            return -1;
        }

        public void Insert(int index, DataWrapper<T> item)
        {
            throw new NotSupportedException();
        }

        void IList.Insert(int index, object value)
        {
            Insert(index, (DataWrapper<T>)value);
        }

        public void RemoveAt(int index)
        {
            throw new NotSupportedException();
        }

        void IList.Remove(object value)
        {
            throw new NotSupportedException();
        }

        public bool Remove(DataWrapper<T> item)
        {
            throw new NotSupportedException();
        }

        public void CopyTo(DataWrapper<T>[] array, int arrayIndex)
        {
            throw new NotSupportedException();
        }

        void ICollection.CopyTo(Array array, int index)
        {
            throw new NotSupportedException();
        }

        public object SyncRoot
        {
            // Locking on the collection itself is the only synchronisation offered; no member
            // takes this lock.
            get { return this; }
        }

        public bool IsSynchronized => false;

        public bool IsReadOnly => true;

        public bool IsFixedSize => false;

        #endregion

        #region IVirtualizingCollection


        /// <summary>
        /// Occurs when the virtualized list has fundamentally changed.
        /// </summary>
        public event VirtualCollectionChangedEventHandler VirtualCollectionChanged;

        /// <summary>
        /// Override this method to send notifications in response to this event.
        /// </summary>
        protected virtual void OnVirtualCollectionChanged(VirtualCollectionChangedEventArgs e)
        {
            // The local copy keeps an unsubscribe between the null check and the call from leaving
            // a null handler.
            var handler = VirtualCollectionChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }


        /// <summary>
        /// Occurs when virtualized collection was resetted.
        /// </summary>
        public event EventHandler VirtualCollectionResetted;

        /// <summary>
        /// Override this method to perform any action when the collection is reinitialized.
        /// </summary>
        protected virtual void OnVirtualCollectionResetted()
        {
            var handler = VirtualCollectionResetted;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        protected Dictionary<DataPageKey, WeakReference<DataPage<T>>> WeakPages
        {
            get { return weakPages; }
        }

        public IEnumerable<DataPage<T>> Pages
        {
            get
            {
                // Lazy and read-only: dead weak references are skipped, not removed, and a page
                // collected between two enumerations silently drops out.
                return WeakPages
                    .Values
                    .Select(w =>
                    {
                        DataPage<T> p;
                        return w.TryGetTarget(out p) ? p : null;
                    })
                    .Where(p => p != null);
            }
        }

        private bool TryGetPage(int pageIndex, out DataPage<T> page)
        {
            page = null;
            var dataPageKey = new DataPageKey{PageIndex = pageIndex, HashKey = hashKey};
            WeakReference<DataPage<T>> wPage;
            // No entry means the page was never requested in this generation or was already
            // pruned.
            if (!WeakPages.TryGetValue(dataPageKey, out wPage))
            {
                return false;
            }
            if (!wPage.TryGetTarget(out page))
            {
                // The page was collected, so its entry is pruned here and the key recorded for
                // PageOnDisposing.
                WeakPages.Remove(dataPageKey);
                accessRemovedWeakPages.Add(dataPageKey);
                return false;
            }
            return true;
        }

        private IEnumerable<int> GetPageWindow(int pageIndex)
        {
            yield return pageIndex;

            // Example: Count 250, PageSize 100 gives 250 / 100 = 2, so page 1 also requests page 2
            // while page 2 requests no following page.
            if (pageIndex < (Count / PageSize))
                yield return pageIndex + 1;

            if ((pageIndex - 1) >= 0)
                yield return pageIndex - 1;
        }

        private IEnumerable<DataPage<T>> RequestPages(IEnumerable<int> pageIndices)
        {
            var pages = new List<DataPage<T>>();
            foreach (var pageIndex in pageIndices)
            {
                DataPage<T> page;
                if (!TryGetPage(pageIndex, out page))
                {
                    var pageKey = new DataPageKey{PageIndex = pageIndex, HashKey = hashKey};
                    // Clamped to the items left in the data: with Count 250 and PageSize 100, page
                    // 2 gets min(100, 50) = 50 and page 3 gets max(0, -50) = 0.
                    var pageLength = Math.Max(0, Math.Min(PageSize, Count - pageIndex * PageSize));
                    page = new DataPage<T>(pageKey, pageIndex * PageSize, pageLength);
                    page.DisposeAction = PageOnDisposing;
                    // Add cannot find an existing key, since TryGetPage returned false only when
                    // the key was absent or had just been removed, and the window never repeats an
                    // index.
                    WeakPages.Add(pageKey, new WeakReference<DataPage<T>>(page));
                }
                pages.Add(page);
            }

            // Pages already populated are reused; only new or unpopulated pages go to LoadPages,
            // in one batch.
            var loadPages = pages.Where(p => !p.IsPopulated).ToArray();
            if (loadPages.Length > 0)
            {
                LoadPages(loadPages);
            }
            return pages;
        }

        private void PageOnDisposing(DataPageKey dataPageKey)
        {
            // The removal is queued at Background priority on the dispatcher thread, so it runs
            // after pending higher-priority work and does not touch the dictionary from the
            // caller's thread.
            Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
            {
                // A key already pruned by TryGetPage is consumed here and left alone, because a
                // fresh page may since have been stored under it.
                if (accessRemovedWeakPages.Remove(dataPageKey))
                    return;

                // Only PageIndex is compared, so a kept-alive page with that index prevents the
                // removal.
                if (keepAlivePages.Any(p => p.PageIndex == dataPageKey.PageIndex))
                    return;

                WeakPages.Remove(dataPageKey);
            }));
        }

        protected void EmptyCache()
        {
            // Every cached page becomes unreachable through the cache, and the new GUID makes keys
            // from earlier generations unmatchable.
            WeakPages.Clear();
            keepAlivePages.Clear();
            hashKey = Guid.NewGuid();
        }

        #endregion

        #region INotifyCollectionChanged
        /// <summary>
        /// Occurs when an item is added, removed, or when the entire list is cleared.
        /// </summary>
        public event NotifyCollectionChangedEventHandler CollectionChanged;

        /// <summary>
        /// Fires the CollectionChanged event.
        /// </summary>
        protected virtual void FireCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            var changed = CollectionChanged;
            if (changed != null)
                changed(this, e);
        }

        /// <summary>
        /// Reinitializes collection.
        /// </summary>
        protected virtual void FireCollectionReset()
        {
            var e = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset);
            FireCollectionChanged(e);
        }
        #endregion

        #region Data Accessors
        /// <summary>
        /// Override this method in derived classes to populate the Count property efficiently.
        /// </summary>
        protected virtual void LoadCount()
        {
            // Blocks the dispatcher thread until the thread-pool read of OverallCount completes; a
            // failure in the source surfaces here wrapped in AggregateException.
            Count = FetchCount().Result;
        }

        /// <summary>
        /// Override this method in derived classes to populate the data for the supplied page efficiently .
        /// </summary>
        /// <param name="pages">The pages to load.</param>
        protected virtual void LoadPages(IEnumerable<DataPage<T>> pages)
        {
            var arr = pages.ToArray();
            // Returning early keeps an empty request from writing the initial 0 into Count.
            if (arr.Length == 0)
                return;

            var overallCount = 0;
            foreach (var page in arr)
            {
                // Pages are fetched one after another, and each fetch overwrites overallCount, so
                // only the last page's report survives.
                PopulatePageItems(page, FetchPage(page.PageIndex, page.PageLenth, out overallCount));
            }
            // Written through the setter, so PropertyChanged is raised only when the reported
            // total differs.
            Count = overallCount;
        }

        protected void PopulatePageItems(DataPage<T> page, IList<T> items)
        {
            page.Populate(items);
        }

        /// <summary>
        /// Synchronously fetches a page.
        /// </summary>
        /// <param name="pageIndex">The index of the requested page.</param>
        /// <param name="pageLength">The length of the requested page.</param>
        /// <param name="overallCount">The total number of items available.</param>
        /// <returns>The list of items.</returns>
        protected IList<T> FetchPage(int pageIndex, int pageLength, out int overallCount)
        {
            // The page's first item index is pageIndex times PageSize, for example 2 × 100 = 200.
            return VirtualizedData.FetchRange(pageIndex * PageSize, pageLength, out overallCount);
        }

        /// <summary>
        /// Asynchronously fetches a count.
        /// </summary>
        /// <returns>A task that yields the count.</returns>
        protected Task<int> FetchCount()
        {
            // The property read runs on a thread-pool thread; the task's result carries whatever
            // the source reports.
            return Task.Run(() => VirtualizedData.OverallCount);
        }

        /// <summary>
        /// Gets the index of an item for provided key.
        /// </summary>
        /// <param name="key">The key of the item.</param>
        /// <returns>The index of the item.</returns>
        public int GetIndexForKey(string key)
        {
            // Resolved by the data source; the index can be passed to the indexer, which then
            // loads that page and its neighbours.
            return VirtualizedData.GetIndexForKey(key);
        }
        #endregion

        #region INotifyPropertyChanged


        /// <summary>
        /// Raised when a property on this object has a new value.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises this object's PropertyChanged event.
        /// </summary>
        /// <param name="propertyName">The property that has a new value.</param>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            var e = new PropertyChangedEventArgs(propertyName);
            // Copied to a local so an unsubscribe between the check and the call cannot leave a
            // null delegate.
            var handlers = PropertyChanged;
            if (handlers != null)
                handlers(this, e);
        }

        #endregion
    }
}
