/*
 * Exercises the collection, comparison and notification helpers. These are the events of
 * ObservableConcurrentDictionary, natural-order string comparison, property-path comparers and
 * live sorted views over an ObservableCollection. The tests also cover Notifiable with
 * PropertySynchronizer, and the deferral and buffering operators on observables. Item is a small
 * Notifiable model shared by these tests: its setters go through SetProperty, so real changes
 * raise PropertyChanged. ResizeQuietlyAndRaiseAll instead writes the field directly and then
 * raises with a null name, which the synchronizer treats as every property changing.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reactive.Subjects;
using At.Soldera.Sms2.Shared.Utils;
using At.Soldera.Sms2.Shared.Utils.Collections;
using At.Soldera.Sms2.Shared.Utils.Comparer;
using At.Soldera.Sms2.Shared.Utils.Extensions;
using At.Soldera.Sms2.Shared.Utils.Observable;
using At.Soldera.Sms2.Shared.Utils.Synchronization;
using Xunit;

namespace Utils.Tests
{
    public class Item : Notifiable
    {
        private string name;
        private int size;
        public Item Parent { get; set; }
        /// <summary>
        /// Name uses the expression overload of SetProperty and Size the string overload. Both
        /// should raise only when the value really changes.
        /// </summary>
        public string Name { get => name; set => SetProperty(ref name, value, () => Name); }
        public int Size { get => size; set => SetProperty(ref size, value, nameof(Size)); }
        public void ResizeQuietlyAndRaiseAll(int size) { this.size = size; OnPropertyChanged((string)null); }
    }

    public class CollectionsTests
    {
        [Fact]
        public void ObservableConcurrentDictionaryReportsEveryChange()
        {
            var dictionary = new ObservableConcurrentDictionary<string, int>();
            var actions = new List<NotifyCollectionChangedAction>();
            var counts = 0;
            dictionary.CollectionChanged += (s, e) => actions.Add(e.Action);
            dictionary.PropertyChanged += (s, e) => { if (e.PropertyName == "Count") counts++; };

            Assert.True(dictionary.TryAdd("a", 1));
            // Setting the indexer on a new key counts as Add; on an existing key it counts as
            // Replace.
            dictionary["b"] = 2;
            dictionary["a"] = 3;
            Assert.True(dictionary.TryUpdate("a", 4, 3));
            // "a" exists with 4, so the update function runs: 4 + 1 = 5, raising Replace.
            Assert.Equal(5, dictionary.AddOrUpdate("a", k => 0, (k, v) => v + 1));
            // GetOrAdd on an existing key returns the stored 5 and adds nothing.
            Assert.Equal(5, dictionary.GetOrAdd("a", 9));
            // TryRemove and Clear both raise Reset, not Remove, as the expected list shows.
            Assert.True(dictionary.TryRemove("b", out var removed));
            dictionary.Clear();

            Assert.Equal(2, removed);
            Assert.Empty(dictionary);
            Assert.Equal(new[]
            {
                NotifyCollectionChangedAction.Add, NotifyCollectionChangedAction.Add, NotifyCollectionChangedAction.Replace,
                NotifyCollectionChangedAction.Replace, NotifyCollectionChangedAction.Replace, NotifyCollectionChangedAction.Reset,
                NotifyCollectionChangedAction.Reset
            }, actions.ToArray());
            Assert.True(counts >= 4);
        }

        [Fact]
        public void NaturalOrderComparison()
        {
            var names = new[] { "Item 10", "item 2", "Item 1", null, "Item 02b" }.ToList();
            // Numbers compare by value, so 2 comes before 10. "02b" follows "2" because the
            // numbers tie and the extra 'b' sorts later. The true flag compares without case, as
            // the check two lines down confirms.
            names.Sort(StringLogicalComparer.Create(CultureInfo.InvariantCulture, true));
            Assert.Equal(new[] { null, "Item 1", "item 2", "Item 02b", "Item 10" }, names);
            Assert.True("Item 2".LogicalCompare("Item 10") < 0);
            Assert.True("a".LogicalCompare("B", CultureInfo.InvariantCulture, true) < 0);
            Assert.Equal(0, "abc".LogicalCompare("ABC", CultureInfo.InvariantCulture, CompareOptions.IgnoreCase));
            // Without that flag, case counts, so "abc" and "ABC" differ.
            Assert.True("abc".LogicalCompare("ABC", CultureInfo.InvariantCulture) != 0);
        }

        [Fact]
        public void ComparerBaseSortsByPropertyPathAndPutsMissingValuesFirst()
        {
            var items = new List<Item>
            {
                new Item { Parent = new Item { Name = "Box 10" } },
                new Item { Parent = new Item { Name = "Box 9" } },
                new Item(),
                new Item { Parent = new Item() },
            };
            // The selector would throw for the item with no Parent. The comparer is expected to
            // treat that as a missing value and sort it first, with the null name.
            items.Sort(new StringLogicalComparerBase<Item>(i => i.Parent.Name, ListSortDirection.Ascending));
            Assert.Equal(new[] { null, null, "Box 9", "Box 10" }, items.Select(i => i.Parent?.Name));
            // The string path gives the same result. Missing values stay in the first two places
            // even when sorting descending, so only the rest is checked.
            items.Sort(new StringLogicalComparerBase<Item>("Parent.Name", ListSortDirection.Descending));
            Assert.Equal(new[] { "Box 10", "Box 9" }, items.Skip(2).Select(i => i.Parent.Name));
        }

        [Fact]
        public void LiveSortedViewFollowsItsSource()
        {
            var source = new ObservableCollection<Item> { new Item { Name = "Cam 10" }, new Item { Name = "Cam 2" } };
            // Both views stay live: adding, removing and renaming items reorders them without any
            // further call.
            var view = source.COrderByAlphaNumeric(i => i.Name);
            var descending = source.COrderByAlphaNumericDescending(i => i.Name);
            Assert.Equal(new[] { "Cam 2", "Cam 10" }, view.Select(i => i.Name));

            source.Add(new Item { Name = "Cam 1" });
            source.RemoveAt(0);
            Assert.Equal(new[] { "Cam 1", "Cam 2" }, view.Select(i => i.Name));
            // After RemoveAt(0) dropped Cam 10, source[0] is Cam 2. Renaming it to Cam 3 moves it
            // after Cam 1.
            source[0].Name = "Cam 3";
            Assert.Equal(new[] { "Cam 1", "Cam 3" }, view.Select(i => i.Name));
            Assert.Equal(new[] { "Cam 3", "Cam 1" }, descending.Select(i => i.Name));
        }

        [Fact]
        public void NotifiableRaisesOnRealChangesAndSynchronizerCopies()
        {
            var source = new Item { Name = "a", Size = 1 };
            var target = new Item();
            var raised = new List<string>();
            source.PropertyChanged += (s, e) => raised.Add(e.PropertyName);
            // Setting the same value raises nothing; only the change to 2 raises.
            source.Size = 1;
            source.Size = 2;
            Assert.Equal(new[] { "Size" }, raised);

            var sync = new PropertySynchronizer()
                .PropSync(() => source.Name, () => target.Name, SyncMode.TwoWay)
                .PropSync(() => source.Size, () => target.Size, size => size * 10);
            Assert.Equal(20, target.Size);
            source.Name = "b";
            Assert.Equal("b", target.Name);
            // TwoWay carries target changes back to the source.
            target.Name = "c";
            Assert.Equal("c", source.Name);
            source.ResizeQuietlyAndRaiseAll(5);
            Assert.Equal(50, target.Size);

            sync.Dispose();
            source.Name = "d";
            // After Dispose the bindings stop copying.
            Assert.NotEqual("d", target.Name);
        }

        [Fact]
        public void DeferHoldsNotificationsBackAndReplaysThem()
        {
            var subject = new Subject<int>();
            var deferred = subject.ObservableDefer();
            var seen = new List<int>();
            var replaying = new System.Threading.ManualResetEventSlim();
            // The subscriber blocks on value 2 until replaying is set. Value 4 is therefore sent
            // while the deferred values are still being replayed.
            deferred.Subscribe(i => { if (i == 2) replaying.Wait(5000); seen.Add(i); });
            subject.OnNext(1);
            // Values sent while the scope is open are held back, and disposing the scope replays
            // them in order.
            using (deferred.Defer())
            {
                subject.OnNext(2);
                subject.OnNext(3);
                Assert.Equal(new[] { 1 }, seen);
            }
            // a value sent while the deferred ones replay comes after them
            subject.OnNext(4);
            replaying.Set();
            Assert.True(System.Threading.SpinWait.SpinUntil(() => seen.Count == 4, 5000));
            Assert.Equal(new[] { 1, 2, 3, 4 }, seen);

            var buffers = new List<IList<int>>();
            // With a null refresh time, the buffer holding 5 arrives right after OnNext, without
            // waiting.
            subject.BufferWithRefreshTime(null).Subscribe(buffers.Add);
            subject.OnNext(5);
            Assert.Equal(new[] { 5 }, buffers.Single());
        }
    }
}
