/*
 * Tests the paging collections against NameSource, an in-memory source of 25 named items, with a
 * WPF Dispatcher running on its own background thread as the UI thread. NameSource counts its
 * range fetches so the tests can show that pages are cached. Its Changed method raises
 * VirtualCollectionChanged to simulate edits to the source. The synchronous test covers count,
 * indexing, caching, IndexOf and deferred refresh. The asynchronous test waits for the count and
 * item data to arrive, and also covers a source whose list is null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Threading;
using At.Soldera.Sms2.Shared.Utils.Collections.DataVirtualization;
using At.Soldera.Sms2.Shared.Utils.Extensions;
using Xunit;

namespace Utils.Tests
{
    /// <summary>
    /// Items are keyed by Name, and the keys "n0" to "n24" are unique.
    /// </summary>
    public class NameSource : IVirtualizedData<Item>
    {
        public List<Item> Items = Enumerable.Range(0, 25).Select(i => new Item { Name = "n" + i }).ToList();
        /// <summary>
        /// This is a field so Interlocked can take it by ref, because fetches may run on another
        /// thread.
        /// </summary>
        public int Fetches;
        public event VirtualCollectionChangedEventHandler VirtualCollectionChanged;
        public int OverallCount => Items.Count;

        public IList<Item> FetchRange(int startIndex, int pageCount, out int overallCount)
        {
            Interlocked.Increment(ref Fetches);
            overallCount = Items.Count;
            // Skip and Take clamp at the end of the list, so a request starting at 20 for 10 items
            // returns the last 5.
            return Items.Skip(startIndex).Take(pageCount).ToList();
        }

        public Item Fetch(string key) => Items.FirstOrDefault(i => i.Name == key);
        public int GetIndexForKey(string key) => Items.FindIndex(i => i.Name == key);
        public string GetKeyForItem(Item item) => item.Name;
        public void Changed() => VirtualCollectionChanged?.Invoke(this, new VirtualCollectionChangedEventArgs());
    }

    public class VirtualizingTests
    {
        // one UI thread, as a program has
        static readonly Lazy<Dispatcher> UiDispatcher = new Lazy<Dispatcher>(StartDispatcher);

        /// <summary>
        /// The thread captures its own dispatcher, signals, then runs the message loop. Waiting on
        /// the signal guarantees dispatcher is assigned before it is returned. IsBackground keeps
        /// the loop from holding the test process open.
        /// </summary>
        static Dispatcher StartDispatcher()
        {
            Dispatcher dispatcher = null;
            var ready = new ManualResetEventSlim();
            var thread = new Thread(() => { dispatcher = Dispatcher.CurrentDispatcher; ready.Set(); Dispatcher.Run(); }) { IsBackground = true };
            thread.Start();
            ready.Wait();
            return dispatcher;
        }

        [Fact]
        public void CollectionPagesCountsAndResets()
        {
            var source = new NameSource();
            var collection = new VirtualizingCollection<Item>(source, 10, UiDispatcher.Value);
            Assert.Equal(25, collection.Count);
            Assert.Equal("n12", collection[12].Data.Name);
            // Reading index 12 again must not add a fetch, which shows the page holding it is
            // cached.
            var fetches = source.Fetches;
            Assert.True(fetches > 0);
            Assert.Equal("n12", collection[12].Data.Name);
            Assert.Equal(fetches, source.Fetches);
            Assert.Equal(12, collection.IndexOf(collection[12]));

            var resets = 0;
            collection.CollectionChanged += (s, e) => resets++;
            // While the refresh is deferred, a source change must not raise CollectionChanged. The
            // reset only follows the dispose, possibly through the dispatcher, hence the polling
            // below.
            using (collection.DeferRefresh())
            {
                source.Items.RemoveRange(0, 5);
                source.Changed();
                Assert.Equal(0, resets);
            }
            Assert.True(SpinWait.SpinUntil(() => resets > 0, 5000));
            Assert.True(SpinWait.SpinUntil(() => collection.Count == 20, 5000));
            // After n0 to n4 are removed, index 12 holds n17. This proves the cached pages were
            // dropped rather than reused.
            Assert.Equal("n17", collection[12].Data.Name);
        }

        [Fact]
        public void AsyncCollectionLoadsItsCount()
        {
            var source = new NameSource();
            var collection = new AsyncVirtualizingCollection<Item>(source, 10, UiDispatcher.Value);
            Assert.True(SpinWait.SpinUntil(() => !collection.IsInitializing && collection.Count == 25, 5000));
            DataWrapper<Item> row = null;
            // The row is read on the UI dispatcher. Its Data is filled in later, so the test polls
            // for it.
            UiDispatcher.Value.InvokeIfRequired(() => row = collection[13]);
            Assert.True(SpinWait.SpinUntil(() => row.Data != null, 5000));
            Assert.Equal("n13", row.Data.Name);

            // a count that can't be fetched ends the initializing all the same
            var failing = new AsyncVirtualizingCollection<Item>(new NameSource { Items = null }, 10, UiDispatcher.Value);
            // Items being null makes OverallCount throw, and the count stays 0.
            Assert.Equal(0, failing.Count);
            Assert.True(SpinWait.SpinUntil(() => !failing.IsInitializing, 5000));
        }
    }
}
