/*
 * Stands in for one row of a virtualized list by its index while that row's page is still loading.
 * Data stays null until it is assigned from inside the assembly. Each assignment raises change
 * notifications for both Data and IsLoading, so a bound row switches from its loading look to the
 * item.
 */
namespace At.Soldera.Sms2.Shared.Utils.Collections.DataVirtualization {
    using System;
    using System.ComponentModel;
    using System.Windows;

    /// <summary>
    /// Provides a wrapper for the <see cref="VirtualizingCollection{T}"/>, which provides data
    /// which is not contained within the collection directly, but may be in the future via
    /// any page loading.
    /// </summary>
    /// <typeparam name="T">The type of the data which should be wrapped.</typeparam>
    /// <remarks>It is recommended to only use asynchronous virtualizing collections,
    /// so it will not mute the UI thread.<br />
    /// <see cref="AsyncVirtualizingCollection{T}"/> for an implementation.</remarks>
    public sealed class DataWrapper<T> : INotifyPropertyChanged, IDataWrapper<T>, IEquatable<T> where T : class {
        /// <summary>
        /// Null means the item has not arrived yet; IsLoading is derived from this value.
        /// </summary>
        private T data;
        private readonly DataPage<T> dataPage;

        /// <summary>
        /// Initializes a new instance of the <see cref="DataWrapper{T}"/> class.
        /// </summary>
        /// <param name="index">The index of the item.</param>
        /// <param name="dataPage">The data page which owns the actual item.</param>
        public DataWrapper(Int32 index, DataPage<T> dataPage) {
            // The index is fixed at construction; ItemNumber is derived from it, e.g. index 0
            // gives item number 1.
            this.Index = index;
            this.dataPage = dataPage;
        }

        /// <summary>
        /// Gets the index of the item.
        /// </summary>
        public Int32 Index { get; private set; }

        /// <summary>
        /// Gets the item's number, which is <see cref="Index"/>, plus one.
        /// </summary>
        public Int32 ItemNumber {
            get { return this.Index + 1; }
        }

        /// <summary>
        /// Gets a value indicating whether this item is currently loading.
        /// </summary>
        /// <value>
        /// <c>true</c> if currently loading; otherwise, <c>false</c>.
        /// </value>
        public bool IsLoading {
            // Derived purely from Data, so an item whose loaded value is null still reads as
            // loading.
            get { return this.Data == null; }
        }

        /// <summary>
        /// Gets the data item. May be null if the item is not yet loaded.
        /// </summary>
        public T Data {
            get {
                return this.data;
            }

            internal set {
                this.data = value;
                OnPropertyChanged("Data");
                // IsLoading has no field of its own, so its notification must be raised whenever
                // Data changes.
                OnPropertyChanged("IsLoading");
            }
        }

        private void OnPropertyChanged(String propertyName) {
            // The handler is copied to a local so an unsubscribe between the null check and the
            // call cannot leave a null delegate to invoke.
            var handler = this.PropertyChanged;
            if (handler != null) {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Lets a wrapper be used where a T is expected; the result is null while the item is still
        /// loading.
        /// </summary>
        public static implicit operator T(DataWrapper<T> value) {
            return value.Data;
        }

        /// <summary>
        /// Determines whether the loaded data equals the specified item.
        /// </summary>
        /// <param name="other">The item to compare with.</param>
        /// <returns><c>true</c> if the data is loaded and equal; otherwise, <c>false</c>.</returns>
        public bool Equals(T other) {
            // A wrapper that is still loading never equals anything, not even null. Once loaded,
            // the comparison is delegated to T's own Equals.
            if (!this.IsLoading) {
                return this.Data.Equals(other);
            }

            return false;
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
