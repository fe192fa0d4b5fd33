/*
 * Loads the total item count and the data pages of a virtualized list off the UI thread and hands
 * every result back through the dispatcher. LoadCount runs FetchCount as a task. On the dispatcher
 * it then takes the new count, empties the page cache and raises a collection reset. LoadPages
 * pushes page requests into a private work queue that holds at most three pending pages and runs
 * them one at a time on a pool thread. Each fetched page is marked populated and its items are
 * filled in on the dispatcher. pageLoadCount counts queued pages, so IsLoading changes once when
 * the first page is queued and once when the last one completes or is cancelled.
 */
namespace At.Soldera.Sms2.Shared.Utils.Collections.DataVirtualization {
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows.Threading;
    using log4net;
    using At.Soldera.Sms2.Shared.Utils.Extensions;

    /// <summary>
    /// <para>A class which provides the base class for asynchronous
    /// virtualizing collections, and which also can be used as a non-abstract
    /// instance to wrap existing <see cref="IVirtualizedData{T}"/>.</para>
    /// <para>
    /// <para>While the <see cref="VirtualizingCollection{T}"/> implements an
    /// asynchronous page loading and page clean-up implementation, it still
    /// provides synchronous loading of the total item count.</para>
    /// <para>This class adds fully asynchronous implementations of the item
    /// count loading (instead of <see cref="VirtualizingCollection{T}.LoadCount"/>)
    /// and of the page loading (<see cref="LoadPages"/>).</para>
    /// </para>
    /// </summary>
    /// <typeparam name="T">
    /// The type of the items in the virtualizing collection.
    /// </typeparam>
    public class AsyncVirtualizingCollection<T> : VirtualizingCollection<T> where T : class {
        // ReSharper disable once PossibleNullReferenceException
        private static readonly ILog Logger = LogManager.GetLogger(typeof(AsyncVirtualizingCollection<T>));

        /// <summary>
        /// Backing field changed only through the IsInitializing setter, so change notifications
        /// are raised only when the value actually flips.
        /// </summary>
        private bool isInitializing;

        /// <summary>
        /// The maximum size of the collection of work items.
        /// </summary>
        private const int ProcessingQueueSize = 3;

        /// <summary>
        /// The work queue worker object.
        /// </summary>
        private ThreadingWorkQueue<DataPage<T>, LoadPageCompletedInfo> wq;

        /// <summary>
        /// The amount of pages which are being loaded.
        /// </summary>
        private int pageLoadCount;
        private readonly object pageLoadCountLock = new object();

        /// <summary>
        /// Initializes a new instance of the <see cref="AsyncVirtualizingCollection{T}"/> class.
        /// </summary>
        /// <param name="virtualizedData">The underlying data which is holding the collection.</param>
        /// <param name="pageSize">The amount of items should be cached (pagesize derived from <see cref="VirtualizingCollection{T}.FetchPage"/>)</param>
        /// <param name="dispatcher">The dispatcher which is used to ensure notifications are fired
        /// within the right thread. If the dispatcher is null when created, the current dispatcher
        /// of the thread will be used. WPF/Silverlight controls which are databound to the collection
        /// might set this.</param>
        public AsyncVirtualizingCollection(IVirtualizedData<T> virtualizedData, int pageSize, Dispatcher dispatcher = null) : base(virtualizedData, pageSize, dispatcher) { }

        /// <summary>
        /// Initializes the specified asynchronous virtual collection.
        /// </summary>
        /// <param name="dispatcher">The dispatcher.</param>
        protected override void Init(Dispatcher dispatcher = null) {
            base.Init(dispatcher);
            // Each collection owns its own queue, holding at most ProcessingQueueSize (3) pending
            // pages. LoadPages and Dispose dereference wq, so Init must have run before either is
            // called.
            this.wq = new ThreadingWorkQueue<DataPage<T>, LoadPageCompletedInfo>(ProcessingQueueSize);
        }

        /// <summary>
        /// Gets a value indicating whether this collection is currently
        /// loading pages.
        /// </summary>
        public bool IsLoading {
            get {
                // pageLoadCount is raised by LoadPages for each newly queued page and lowered by
                // one in LoadPageCompleted, so this stays true until every queued page has
                // reported back.
                return this.pageLoadCount > 0;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this collection is
        /// currently fetching the item count.
        /// </summary>
        /// <value>
        /// <c>true</c> if this collection is currently fetching the item count;
        /// <c>false</c> if the item count is fetched.
        /// </value>
        public bool IsInitializing {
            get {
                return this.isInitializing;
            }

            private set {
                // The early return avoids a duplicate PropertyChanged when the same value is
                // assigned twice, e.g. setting false while already false.
                if (value == this.isInitializing) { return; }
                this.isInitializing = value;
                OnPropertyChanged("IsInitializing");
            }
        }

        /// <summary>
        /// Asynchronously loads <see cref="VirtualizingCollection{T}.Count"/>
        /// using <see cref="VirtualizingCollection{T}.FetchCount"/>.
        /// Resets the current collection when finished.
        /// </summary>
        protected override void LoadCount() {
            // Set before the fetch starts so bound views can show the initializing state while the
            // count is still unknown.
            IsInitializing = true;
            // The continuation runs whether FetchCount succeeded or failed; a failed fetch throws
            // at task.Result. InvokeIfRequired moves the count update onto the UI thread, because
            // TakeNewCount resets the collection and raises change events. It blocks the pool
            // thread until that work has finished.
            var t = FetchCount().ContinueWith(task => Dispatcher.InvokeIfRequired(new Action(() => {
                try {
                    // Exceptions are caught and logged so that the flag below is still cleared on
                    // the dispatcher.
                    TakeNewCount(task.Result);
                } catch (Exception ex) {
                    Logger.Error(task.IsFaulted ? "Error in FetchCount" : "Error during TakeNewCount", ex);
                }

                IsInitializing = false;
            })));
            t.ContinueWith(task => Logger.Error("Error in FetchCount", task.Exception), TaskContinuationOptions.OnlyOnFaulted);
        }

        /// <summary>
        /// Takes a new count and resets the collection.
        /// </summary>
        /// <param name="newCount">The new count.</param>
        private void TakeNewCount(int newCount) {
            // An unchanged count keeps the cached pages and raises no reset. When the count stays
            // 0, Count is still announced so that bindings waiting for the first count learn the
            // list is empty.
            if (newCount == this.Count) {
                if (newCount == 0) { OnPropertyChanged("Count"); }
                return;
            }

            // Count is assigned before the cache is emptied and the reset fires, so handlers of
            // the reset already see the new size. EmptyCache drops pages sized for the old count,
            // and FireCollectionReset makes views re-read every row.
            Count = newCount;

            EmptyCache();
            FireCollectionReset();
        }

        /// <summary>
        /// Updates the <see cref="AsyncVirtualizingCollection{T}.IsLoading"/>
        /// property indicating whether the collection currently loads page(s).
        /// </summary>
        /// <param name="increment">
        /// The instruction whether to increment (true) or decrement (false) the count.
        /// </param>
        /// <param name="amount">
        /// The amount the count should be in-/decremented.
        /// </param>
        private void UpdateIsLoading(bool increment, int amount) {
            // oldCount detects crossing the zero boundary, so IsLoading is raised only on real
            // changes. Example: 0 plus 3 gives 3 and raises it; 3 minus 1 gives 2 and raises
            // nothing; 1 minus 1 gives 0 and raises it again. Pages cancelled while queued are
            // lowered before LoadPages adds them, so the count may dip below 0 on the way. The
            // worker and the caller both count under the lock, and IsLoading is raised on the
            // dispatcher.
            lock (this.pageLoadCountLock) {
                var oldCount = this.pageLoadCount;
                if (increment) {
                    this.pageLoadCount += amount;
                    if (oldCount <= 0 && this.pageLoadCount > 0) { this.Dispatcher.BeginInvoke(DispatcherPriority.Send, new Action(() => OnPropertyChanged("IsLoading"))); }
                } else {
                    this.pageLoadCount -= amount;
                    if (oldCount > 0 && this.pageLoadCount <= 0) { this.Dispatcher.BeginInvoke(DispatcherPriority.Send, new Action(() => OnPropertyChanged("IsLoading"))); }
                }
            }
        }

        protected override void LoadPages(System.Collections.Generic.IEnumerable<DataPage<T>> pages) {
            int count;
            // StartWork reports only the contexts that became new queue items. Pages already
            // queued are just moved forward and are not counted again, which keeps the counter
            // matched to the single LoadPageCompleted call each new item later makes, whether it
            // runs or is cancelled.
            if (this.wq.StartWork(LoadPageWork, pages, LoadPageCompleted, out count)) { this.UpdateIsLoading(true, count); }
        }

        /// <summary>
        /// Loads the page work which is executed in a thread outside the dispatcher.
        /// </summary>
        /// <param name="page">The page which should be loaded.</param>
        /// <param name="result">The result containing the loaded page which is used in below delegate.</param>
        /// <returns>Indicates whether loading the page was successful and a new item count and the loaded page can be used.</returns>
        private bool LoadPageWork(DataPage<T> page, out LoadPageCompletedInfo result) {
            try {
                // A page populated by an earlier request is not fetched again. Returning false
                // makes LoadPageCompleted only lower the loading counter.
                if (page.IsPopulated) {
                    result = new LoadPageCompletedInfo();
                    return false;
                }

                var count = 0;
                // Runs on the queue's pool thread, so the blocking fetch never holds up the
                // dispatcher.
                var items = FetchPage(page.PageIndex, page.PageLenth, out count);
                result = new LoadPageCompletedInfo(page, count, items);
                return true;
            } catch (Exception ex) {
                // The failure is logged and turned into a false result instead of escaping
                // ExecuteWork, so one failing page does not end Execute's loop over the remaining
                // pages.
                Logger.Error("Virtual Collection FetchPage error", ex);
                result = new LoadPageCompletedInfo();
                return false;
            }
        }

        /// <summary>
        /// Called on the worker thread after LoadPageWork, or with completed false when an item is
        /// cancelled by queue overflow or Dispose. In the cancelled case result is the default
        /// struct with a null Page, which is why it is only read when completed is true.
        /// </summary>
        private void LoadPageCompleted(bool completed, DataPage<T> page, LoadPageCompletedInfo result) {
            if (completed) {
                // Marked on the worker thread right away, so a repeated request for this page is
                // skipped by LoadPageWork even before its items reach the UI.
                result.Page.IsPopulated = true;

                // BeginInvoke does not block the worker, so it can start the next page at once.
                // Send priority places the item update ahead of other pending dispatcher work.
                this.Dispatcher.BeginInvoke(DispatcherPriority.Send, new Action(() => PopulatePageItems(result.Page, result.DataItems)));
            }

            // Lowered for every outcome (loaded, skipped, failed or cancelled), so IsLoading
            // returns to false once the queue drains.
            UpdateIsLoading(false, 1);
        }


        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        public override void Dispose() {
            // Pending pages are cancelled first, each reporting through LoadPageCompleted with
            // completed false, before the base collection tears itself down.
            this.wq.Dispose();
            base.Dispose();
        }

        /// <summary>
        /// The actual working class of the <see cref="AsyncVirtualizingCollection{T}"/>
        /// which is generating an completed info.
        /// </summary>
        private struct LoadPageCompletedInfo {
            /// <summary>
            /// Initializes a new instance of the <see cref="LoadPageCompletedInfo"/> struct.
            /// </summary>
            /// <param name="page">The page which was loaded.</param>
            /// <param name="overallCount">The new count of all items.</param>
            /// <param name="dataItems">The actual items of the collection.</param>
            public LoadPageCompletedInfo(
                DataPage<T> page,
                int overallCount,
                IList<T> dataItems) : this() {
                // The : this() call zero-initialises the hidden backing fields so these private
                // property setters may be called inside the struct constructor. The parameterless
                // default used for skipped, failed or cancelled work leaves Page and DataItems
                // null.
                this.Page = page;
                this.OverallCount = overallCount;
                this.DataItems = dataItems;
            }

            /// <summary>
            /// Gets the data page.
            /// </summary>
            public DataPage<T> Page { get; private set; }

            /// <summary>
            /// Gets the absolute item count.
            /// </summary>
            public int OverallCount { get; private set; }

            /// <summary>
            /// Gets the actual items to populate.
            /// </summary>
            public IList<T> DataItems { get; private set; }
        }

        /// <summary>
        /// A work is a queue which processes items in a work queue in a
        /// collection in a thread which can be assigned to do some work.<br />
        /// The work will find and react on the actual work item.
        /// </summary>
        /// <typeparam name="TContext">The type of the work item.</typeparam>
        /// <typeparam name="TResult">The type of the reaction to the work item.</typeparam>
        private class ThreadingWorkQueue<TContext, TResult> : IDisposable 
            where TContext : IEquatable<TContext> {
            /// <summary>
            /// The work queue which contains <see cref="WorkQueueItem"/> items
            /// which need to process work.
            /// </summary>
            private readonly LinkedList<WorkQueueItem> workqueue;
            /// <summary>
            /// Guards workqueue, currentlyExecutingItem and isExecutionInProgress. It is taken by
            /// StartWork, TryTakeWorkItem and Dispose.
            /// </summary>
            private readonly object lockObj = new object();
            /// <summary>
            /// Has a single slot, so only one Execute runs its loop at a time. This holds even when
            /// StartWork starts a second task before the first has taken its first item and set
            /// isExecutionInProgress.
            /// </summary>
            private readonly SemaphoreSlim semaphore = new SemaphoreSlim(1);
            private readonly int maxQueueSize;
            /// <summary>
            /// The item already removed from the queue and running. EnqueueWorkItems filters out
            /// contexts equal to it, so a page being fetched is not queued again.
            /// </summary>
            private WorkQueueItem currentlyExecutingItem;
            /// <summary>
            /// Set only by TryTakeWorkItem under the lock. StartWork reads it to decide whether a
            /// new Execute task is needed; it starts false, so the first StartWork always starts
            /// one.
            /// </summary>
            private bool isExecutionInProgress;

            /// <summary>
            /// Initializes a new instance of the
            /// <see cref="ThreadingWorkQueue{TContext, TResult}"/> class.
            /// </summary>
            /// <param name="maxQueueSize">
            /// The max count of items contained in the work queue.
            /// If full, the last item is removed and its work is cancelled.
            /// </param>
            public ThreadingWorkQueue(int maxQueueSize = int.MaxValue) {
                this.workqueue = new LinkedList<WorkQueueItem>();
                // The default of int.MaxValue leaves the queue unbounded; the collection passes 3.
                this.maxQueueSize = maxQueueSize;
            }

            /// <summary>
            /// Starts work within a thread, and, if available, adds the contexts
            /// provided to the work queue.
            /// </summary>
            /// <param name="work">The work which should be done.</param>
            /// <param name="contexts">The contexts for which the work should be done (to find the work items).</param>
            /// <param name="workCompleteDelegate">The delegate which is called whenever the work is completed.</param>
            /// <param name="newWorkItemsAmount">The amount of items which were added.</param>
            /// <returns>flag indicating whether work was added to the work queue or not</returns>
            public Boolean StartWork(WorkDelegate work, IEnumerable<TContext> contexts, WorkCompleteDelegate workCompleteDelegate, out Int32 newWorkItemsAmount) {
                newWorkItemsAmount = 0;
                // A null work delegate queues nothing, returns false and leaves newWorkItemsAmount
                // at 0.
                if (work == null) {
                    return false;
                }

                var hasLock = false;
                try {
                    // The ref hasLock overload lets the finally block release the monitor only if
                    // it was actually acquired.
                    Monitor.Enter(this.lockObj, ref hasLock);
                    // The factory binds the same work and completion delegates to every newly
                    // created item.
                    if (!this.EnqueueWorkItems(contexts, (context) => new WorkQueueItem(work, context, workCompleteDelegate), out newWorkItemsAmount)) {
                        return false;
                    }

                    // New requests sit at the front, so trimming from the tail cancels the least
                    // recently requested pages. Example: queue [5,6,7] plus request [1,2] gives
                    // [1,2,5,6,7]; 7 and then 6 are cancelled, leaving [1,2,5]. Their completion
                    // callbacks run here, on the caller's thread, while the lock is held.
                    while (this.maxQueueSize < this.workqueue.Count) {
                        this.CancelOldestWorkItem();
                    }

                    if (!this.isExecutionInProgress) {
                        // TaskScheduler.Default puts Execute on the thread pool even when the
                        // caller runs under another scheduler. No cancellation token is used.
                        Task.Factory.StartNew(this.Execute, CancellationToken.None, TaskCreationOptions.None, TaskScheduler.Default);
                    }
                } finally {
                    if (hasLock) {
                        Monitor.Exit(this.lockObj);
                    }
                }

                return true;
            }

            /// <summary>
            /// Called only while StartWork holds lockObj.
            /// </summary>
            private Boolean EnqueueWorkItems(IEnumerable<TContext> contexts, Func<TContext, WorkQueueItem> workQueueItemFactory, out Int32 newWorkItemsAmount) {
                newWorkItemsAmount = 0;

                var firstItem = this.workqueue.First;
                var addItemsAtFront = true;
                // Drops the context currently being executed, so it is neither requeued nor
                // counted.
                var pendingContexts = this.currentlyExecutingItem == null ? contexts.ToArray() : contexts.Where(c => !this.currentlyExecutingItem.Equals(c)).ToArray();
                // Checks whether the requested contexts already form the front of the queue in the
                // same order. Example: queue [3,4,5] with request [3,4] changes nothing, while
                // request [3,4,5,6] runs out of queue at 6 and proceeds.
                foreach (var ctx in pendingContexts) {
                    if (firstItem != null && firstItem.Value.Equals(ctx)) {
                        firstItem = firstItem.Next;
                    } else {
                        addItemsAtFront = false;
                        break;
                    }
                }

                // Also taken when no contexts remain after filtering, e.g. a request only for the
                // executing page; then nothing changes and false is returned.
                if (addItemsAtFront) {
                    return false;
                }

                // Reversing before AddFirst leaves the requested order at the front. Items already
                // queued are moved rather than duplicated and are not counted. Example: queue
                // [7,8] with request [8,9] handles 9 first (new, giving [9,7,8]), then moves 8,
                // giving [8,9,7] with one new item.
                foreach (var addContext in pendingContexts.Reverse()) {
                    var existingItem = this.workqueue.FirstOrDefault(wi => wi.Equals(addContext));
                    if (existingItem != null) {
                        this.workqueue.Remove(existingItem);
                        this.workqueue.AddFirst(existingItem);
                    } else {
                        this.workqueue.AddFirst(workQueueItemFactory(addContext));
                        newWorkItemsAmount = newWorkItemsAmount + 1;
                    }
                }

                // False when every requested context was already queued and only reordered, so
                // LoadPages does not raise its counter.
                return newWorkItemsAmount > 0;
            }

            private void CancelOldestWorkItem() {
                // Only reached while the count exceeds maxQueueSize, so Last is not null. The
                // completion callback gets completed false before the item is dropped.
                this.workqueue.Last.Value.CancelWork();
                this.workqueue.RemoveLast();
            }

            private void Execute() {
                try {
                    // Waiting inside the try lets the finally release the slot on every exit,
                    // including when a work item throws.
                    this.semaphore.Wait();
                    LinkedListNode<WorkQueueItem> wi;

                    // The loop ends when TryTakeWorkItem finds the queue empty. That call also
                    // clears isExecutionInProgress under the lock, so a later StartWork starts a
                    // fresh task.
                    while (this.TryTakeWorkItem(out wi)) {
                        // Runs outside the lock, so StartWork can queue and reorder pages while
                        // this one is being fetched.
                        wi.Value.ExecuteWork();
                    }
                } finally {
                    this.semaphore.Release();
                }
            }

            /// <summary>
            /// Tries to takes a work item from the work queue.
            /// </summary>
            /// <param name="workItem">The found work item.</param>
            /// <returns>flag indicating whether a work item was found or not</returns>
            private Boolean TryTakeWorkItem(out LinkedListNode<WorkQueueItem> workItem) {
                var hasLock = false;
                try {
                    Monitor.Enter(this.lockObj, ref hasLock);
                    // Taking the first node and recording it as current happen under one lock, so
                    // EnqueueWorkItems never sees the item both queued and running.
                    workItem = this.workqueue.First;
                    if (workItem != null) {
                        this.workqueue.RemoveFirst();
                        this.currentlyExecutingItem = workItem.Value;
                        this.isExecutionInProgress = true;
                    } else {
                        this.currentlyExecutingItem = null;
                        this.isExecutionInProgress = false;
                    }

                    return workItem != null;
                } finally {
                    if (hasLock) {
                        Monitor.Exit(this.lockObj);
                    }
                }
            }

            /// <summary>
            /// Cancels all work items in the work queue.
            /// All work items in the queue are removed.
            /// Note: The current work is not cancelled, as it only references to
            /// a delegate which is out of this classes focus.
            /// </summary>
            /// <see cref="IDisposable.Dispose"/>
            public void Dispose() {
                var hasLock = false;
                try {
                    Monitor.Enter(this.lockObj, ref hasLock);
                    // Each pending item reports completed false through its completion delegate
                    // while the lock is held. Execute then finds the queue empty and ends after
                    // its current item.
                    foreach (var wi in this.workqueue) {
                        wi.CancelWork();
                    }

                    this.workqueue.Clear();
                } finally {
                    if (hasLock) {
                        Monitor.Exit(this.lockObj);
                    }
                }
            }

            /// <summary>
            /// The delegate for the do-work action of the work queue items.
            /// </summary>
            /// <param name="context">The context of the do-work delegate.</param>
            /// <param name="result">The result for the work complete delegate.</param>
            /// <returns>flag indicating whether the work was successful and the work complete delegate should be calls</returns>
            public delegate bool WorkDelegate(TContext context, out TResult result);

            /// <summary>
            /// The delegate for the work complete delegate of the work queue items.
            /// </summary>
            /// <param name="completed">Flag indicating whether the do-work delegate was successful.</param>
            /// <param name="context">The context of the do-work delegate.</param>
            /// <param name="result">The result for the work complete delegate.</param>
            public delegate void WorkCompleteDelegate(Boolean completed, TContext context, TResult result);

            /// <summary>
            /// Defines an item to the work queue.
            /// </summary>
            private class WorkQueueItem : IEquatable<TContext>, IEquatable<WorkQueueItem> {
                /// <summary>
                /// The do-work delegate.
                /// </summary>
                private readonly WorkDelegate workDelegate;

                /// <summary>
                /// The work complete delegate.
                /// </summary>
                private readonly WorkCompleteDelegate completeDelegate;

                /// <summary>
                /// Gets or sets the context of the work item.
                /// </summary>
                internal TContext Context { get; set; }

                /// <summary>
                /// Initializes a new instance of the <see cref="WorkQueueItem"/> class.
                /// </summary>
                /// <param name="workDelegate">The working delegate.</param>
                /// <param name="context">The context of the work item.</param>
                /// <param name="completeDelegate">The work completion delegate.</param>
                public WorkQueueItem(WorkDelegate workDelegate, TContext context, WorkCompleteDelegate completeDelegate) {
                    this.workDelegate = workDelegate;
                    this.Context = context;
                    this.completeDelegate = completeDelegate;
                }

                /// <summary>
                /// Executes the work.
                /// </summary>
                public void ExecuteWork() {
                    TResult result;
                    // The work's success flag is passed through unchanged, so the completion
                    // delegate alone decides what a false result means.
                    var success = this.workDelegate(this.Context, out result);
                    this.completeDelegate(success, this.Context, result);
                }

                /// <summary>
                /// Cancels the work of this item.
                /// </summary>
                public void CancelWork() {
                    // default(TResult) is what completion receives on cancellation; for
                    // LoadPageCompletedInfo it has a null Page and null DataItems.
                    this.completeDelegate(false, this.Context, default(TResult));
                }

                /// <summary>
                /// Used when searching the queue for a requested context. Items match by their
                /// contexts, using TContext's own IEquatable implementation.
                /// </summary>
                public bool Equals(TContext other) {
                    var t = this.Context;
                    return t.Equals(other);
                }

                /// <summary>
                /// Used by LinkedList.Remove through the default equality comparer, so two items
                /// with equal contexts count as the same item.
                /// </summary>
                public bool Equals(WorkQueueItem other) {
                    var t = this.Context;
                    return t.Equals(other.Context);
                }

                public override string ToString() {
                    // Shows the page index when the context is a DataPage<T>, which makes queue
                    // contents readable in a debugger or log.
                    var pageIndex = this.Context as DataPage<T>;
                    if (pageIndex != null) {
                        return pageIndex.PageIndex.ToString(CultureInfo.InvariantCulture);
                    }

                    return base.ToString();
                }
            }
        }
    }
}
