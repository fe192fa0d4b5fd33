// Stand-in for the sorting collection of ContinuousLinq (the fork the project used is not served):
// a read-only view of a source list kept in the order of the comparer it is given. It follows the source's
// CollectionChanged and its items' PropertyChanged and sorts again on each change.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;

namespace ContinuousLinq.Collections
{
    public abstract class OrderedReadOnlyContinuousCollection<T> : ReadOnlyObservableCollection<T>
    {
        protected OrderedReadOnlyContinuousCollection(ObservableCollection<T> items) : base(items)
        {
        }
    }

    public class SortingReadOnlyContinuousCollection<TSource, TKey> : OrderedReadOnlyContinuousCollection<TSource>, IDisposable
    {
        private readonly IList<TSource> source;
        private readonly IComparer<TSource> comparer;
        private readonly ObservableCollection<TSource> sorted;
        private readonly List<INotifyPropertyChanged> watched = new List<INotifyPropertyChanged>();

        /// <summary>
        /// This stub ignores keySelectorExpression, descending, isDisposingGroup and
        /// cancellationToken and orders only by the comparer. ContinuousLinq instead orders a
        /// sorting collection by the key that keySelectorExpression picks from each item, reversed
        /// when descending is true.
        /// </summary>
        public SortingReadOnlyContinuousCollection(IList<TSource> list, Expression<Func<TSource, TKey>> keySelectorExpression,
            bool descending, bool isDisposingGroup, CancellationToken cancellationToken, IComparer<TSource> comparer)
            : this(list, comparer, new ObservableCollection<TSource>())
        {
        }

        private SortingReadOnlyContinuousCollection(IList<TSource> list, IComparer<TSource> comparer, ObservableCollection<TSource> sorted)
            : base(sorted)
        {
            source = list;
            this.comparer = comparer;
            this.sorted = sorted;
            if (source is INotifyCollectionChanged observable)
            {
                observable.CollectionChanged += OnSourceChanged;
            }
            Resort();
        }

        public void Dispose()
        {
            if (source is INotifyCollectionChanged observable)
            {
                observable.CollectionChanged -= OnSourceChanged;
            }
            Watch(Enumerable.Empty<TSource>());
        }

        private void OnSourceChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Resort();
        }

        private void OnItemChanged(object sender, PropertyChangedEventArgs e)
        {
            Resort();
        }

        private void Watch(IEnumerable<TSource> items)
        {
            watched.ForEach(item => item.PropertyChanged -= OnItemChanged);
            watched.Clear();
            watched.AddRange(items.OfType<INotifyPropertyChanged>());
            watched.ForEach(item => item.PropertyChanged += OnItemChanged);
        }

        private void Resort()
        {
            var items = source.ToList();
            var result = items.OrderBy(item => item, comparer).ToList();
            Watch(result);
            for (int i = 0; i < result.Count; i++)
            {
                int at = i;
                while (at < sorted.Count && !EqualityComparer<TSource>.Default.Equals(sorted[at], result[i]))
                {
                    at++;
                }
                if (at == sorted.Count)
                {
                    sorted.Insert(i, result[i]);
                }
                else if (at != i)
                {
                    sorted.Move(at, i);
                }
            }
            while (sorted.Count > result.Count)
            {
                sorted.RemoveAt(sorted.Count - 1);
            }
        }
    }
}
