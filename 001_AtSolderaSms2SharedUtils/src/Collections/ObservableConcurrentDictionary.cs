using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Threading;

namespace At.Soldera.Sms2.Shared.Utils.Collections
{
    /// <summary>
    /// Wpf conform concurrent dictionary (with threadsafe events)
    /// </summary>
    /// <typeparam name="TKey">The type of the t key.</typeparam>
    /// <typeparam name="TValue">The type of the t value.</typeparam>
    public sealed class ObservableConcurrentDictionary<TKey, TValue> : ConcurrentDictionary<TKey, TValue>, INotifyPropertyChanged, INotifyCollectionChanged
    {
        private NotifyCollectionChangedEventHandler _collectionChangedEventHandler = null;
        private PropertyChangedEventHandler _propertyChangedEventHandler = null;
        public bool UseNonWpfConformRemoveCollectionChangedEvent { get; set; } = false;

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ObservableConcurrentDictionary{TKey, TValue}"/> class.
        /// </summary>
        public ObservableConcurrentDictionary()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ObservableConcurrentDictionary{TKey, TValue}"/> class.
        /// </summary>
        /// <param name="collection">The collection.</param>
        public ObservableConcurrentDictionary(IEnumerable<KeyValuePair<TKey, TValue>> collection)
            : base(collection)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ConcurrentDictionary&lt;TKey, TValue&gt;"/>
        /// class that is empty and uses the specified <see cref="IEqualityComparer{T}"/>.
        /// </summary>
        /// <param name="comparer">The comparer.</param>
        public ObservableConcurrentDictionary(IEqualityComparer<TKey> comparer)
            : base(comparer)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ConcurrentDictionary&lt;TKey, TValue&gt;"/> class
        /// that is empty and has the specified concurrency level and initial capacity.
        /// </summary>
        /// <param name="concurrencyLevel">The concurrency level.</param>
        /// <param name="capacity">The capacity.</param>
        public ObservableConcurrentDictionary(int concurrencyLevel, int capacity)
            : base(concurrencyLevel, capacity)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ConcurrentDictionary&lt;TKey, TValue&gt;"/> class,
        /// that contains elements copied from the specified <see cref="IEnumerable&lt;TKey, TValue&gt;"/>
        /// and uses the specified <see cref="IEqualityComparer{T}"/>.
        /// </summary>
        /// <param name="collection">The collection.</param>
        /// <param name="comparer">The comparer.</param>
        public ObservableConcurrentDictionary(IEnumerable<KeyValuePair<TKey, TValue>> collection, IEqualityComparer<TKey> comparer)
            : base(collection, comparer)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ConcurrentDictionary&lt;TKey, TValue&gt;"/>
        /// class that is empty, has the specified initial capacity and concurrency level, and uses
        /// the specified <see cref="IEqualityComparer{T}"/>.
        /// </summary>
        /// <param name="concurrencyLevel">The concurrency level.</param>
        /// <param name="capacity">The capacity.</param>
        /// <param name="comparer">The comparer.</param>
        public ObservableConcurrentDictionary(int concurrencyLevel, int capacity, IEqualityComparer<TKey> comparer)
            : base(concurrencyLevel, capacity, comparer)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ConcurrentDictionary&lt;TKey, TValue&gt;"/>
        /// class that contains elements copied from the specified <see cref="IEnumerable{T}"/>, has
        /// the specified concurrency level, and uses the specified <see cref="IEqualityComparer{T}"/>.
        /// </summary>
        /// <param name="concurrencyLevel">The concurrency level.</param>
        /// <param name="collection">The collection.</param>
        /// <param name="comparer">The comparer.</param>
        public ObservableConcurrentDictionary(int concurrencyLevel, IEnumerable<KeyValuePair<TKey, TValue>> collection, IEqualityComparer<TKey> comparer)
            : base(concurrencyLevel, collection, comparer)
        {
        }

        #endregion Constructors

        #region Events

        /// <summary>
        /// Notifies collection that it has changed.
        /// </summary>
        public event NotifyCollectionChangedEventHandler CollectionChanged
        {
            add
            {
                NotifyCollectionChangedEventHandler handler = this._collectionChangedEventHandler;
                NotifyCollectionChangedEventHandler previous;
                do
                {
                    previous = handler;
                    NotifyCollectionChangedEventHandler newValue = (NotifyCollectionChangedEventHandler)Delegate.Combine(previous, value);
                    handler = Interlocked.CompareExchange(ref this._collectionChangedEventHandler, newValue, previous);
                }
                while (handler != previous);
            }
            remove
            {
                NotifyCollectionChangedEventHandler handler = this._collectionChangedEventHandler;
                NotifyCollectionChangedEventHandler previous;
                do
                {
                    previous = handler;
                    NotifyCollectionChangedEventHandler newValue = (NotifyCollectionChangedEventHandler)Delegate.Remove(previous, value);
                    handler = Interlocked.CompareExchange(ref this._collectionChangedEventHandler, newValue, previous);
                }
                while (handler != previous);
            }
        }

        /// <summary>
        /// Notifies listeners that value for property changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                PropertyChangedEventHandler handler = this._propertyChangedEventHandler;
                PropertyChangedEventHandler previous;
                do
                {
                    previous = handler;
                    PropertyChangedEventHandler newValue = (PropertyChangedEventHandler)Delegate.Combine(previous, value);
                    handler = Interlocked.CompareExchange(ref this._propertyChangedEventHandler, newValue, previous);
                }
                while (handler != previous);
            }
            remove
            {
                PropertyChangedEventHandler handler = this._propertyChangedEventHandler;
                PropertyChangedEventHandler previous;
                do
                {
                    previous = handler;
                    PropertyChangedEventHandler newValue = (PropertyChangedEventHandler)Delegate.Remove(previous, value);
                    handler = Interlocked.CompareExchange(ref this._propertyChangedEventHandler, newValue, previous);
                }
                while (handler != previous);
            }
        }

        #endregion Events

        #region Public Methods

        /// <summary>
        /// Adds the or update.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="addValueFactory">The add value factory.</param>
        /// <param name="updateValueFactory">The update value factory.</param>
        /// <returns>The added or updated value.</returns>
        public new TValue AddOrUpdate(TKey key, Func<TKey, TValue> addValueFactory, Func<TKey, TValue, TValue> updateValueFactory)
        {
            TValue old;
            if (base.TryGetValue(key, out old))
            {
                TValue value = base.AddOrUpdate(key, addValueFactory, updateValueFactory);
                OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, new KeyValuePair<TKey, TValue>(key, value), new KeyValuePair<TKey, TValue>(key, old)));
                return value;
            }
            else
            {
                TValue value = base.AddOrUpdate(key, addValueFactory, updateValueFactory);
                OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, new KeyValuePair<TKey, TValue>(key, value)));
                NotifyPropertyChanged("Count");
                return value;
            }
        }

        /// <summary>
        /// Clears this instance.
        /// </summary>
        public new void Clear()
        {
            base.Clear();
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            NotifyPropertyChanged("Count");
        }

        /// <summary>
        /// Gets or adds a new value.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="valueFactory">The value factory.</param>
        /// <returns>The existing or the added value.</returns>
        public new TValue GetOrAdd(TKey key, Func<TKey, TValue> valueFactory)
        {
            if (base.ContainsKey(key))
            {
                return base.GetOrAdd(key, valueFactory);
            }
            else
            {
                TValue value = base.GetOrAdd(key, valueFactory);
                OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, new KeyValuePair<TKey, TValue>(key, value)));
                NotifyPropertyChanged("Count");
                return value;
            }
        }

        /// <summary>
        /// Gets or adds a new value.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="value">A new value.</param>
        /// <returns>The value stored for the key, the given one when it was added.</returns>
        public new TValue GetOrAdd(TKey key, TValue value)
        {
            if (base.ContainsKey(key))
            {
                value = base.GetOrAdd(key, value);
            }
            else
            {
                base.GetOrAdd(key, value);
                OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, new KeyValuePair<TKey, TValue>(key, value)));
                NotifyPropertyChanged("Count");
            }
            return value;
        }

        /// <summary>
        /// Tries to add.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        /// <returns><c>true</c> if the value was added.</returns>
        public new bool TryAdd(TKey key, TValue value)
        {
            bool result = base.TryAdd(key, value);

            if (result)
            {
                OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, new KeyValuePair<TKey, TValue>(key, value)));
                NotifyPropertyChanged("Count");
            }

            return result;
        }

        /// <summary>
        /// Tries to remove.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        /// <returns><c>true</c> if the value was removed.</returns>
        public new bool TryRemove(TKey key, out TValue value)
        {
            bool result = base.TryRemove(key, out value);

            if (result)
            {
                if (UseNonWpfConformRemoveCollectionChangedEvent)
                    OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, new[] { new KeyValuePair<TKey, TValue>(key, value) }.ToList()));
                else
                    OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));

                NotifyPropertyChanged("Count");
            }

            return result;
        }

        /// <summary>
        /// Tries to update.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="newValue">The new value.</param>
        /// <param name="comparisonValue">The comparison value.</param>
        /// <returns><c>true</c> if the value was updated.</returns>
        public new bool TryUpdate(TKey key, TValue newValue, TValue comparisonValue)
        {
            bool result = base.TryUpdate(key, newValue, comparisonValue);

            if (result)
            {
                OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, new KeyValuePair<TKey, TValue>(key, newValue), new KeyValuePair<TKey, TValue>(key, comparisonValue)));
            }

            return result;
        }

        /// <summary>
        /// Gets or sets the TValue associated with the specified key.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns>The value associated with the key.</returns>
        public new TValue this[TKey key]
        {
            get
            {
                return base[key];
            }
            set
            {
                TValue old;
                if (base.TryGetValue(key, out old))
                {
                    base[key] = value;
                    OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, new KeyValuePair<TKey, TValue>(key, value), new KeyValuePair<TKey, TValue>(key, old)));
                    return;
                }
                else
                {
                    base[key] = value;
                    OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, new KeyValuePair<TKey, TValue>(key, value)));
                    NotifyPropertyChanged("Count");
                }
            }
        }

        #endregion Public Methods

        #region Private Methods

        private void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            NotifyCollectionChangedEventHandler handler = Interlocked.CompareExchange(ref this._collectionChangedEventHandler, null, null);
            if (handler != null)
            {
                handler(this, e);
            }
        }

        private void NotifyPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = Interlocked.CompareExchange(ref this._propertyChangedEventHandler, null, null);
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
        #endregion Private Methods
   }
}
