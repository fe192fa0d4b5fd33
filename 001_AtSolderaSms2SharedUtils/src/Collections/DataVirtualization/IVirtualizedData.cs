using System;
using System.Collections.Generic;

namespace At.Soldera.Sms2.Shared.Utils.Collections.DataVirtualization
{
    public interface IVirtualizedData<T>
    {
        /// <summary>
        /// Occurs when the Collection is Changed
        /// </summary>
        event VirtualCollectionChangedEventHandler VirtualCollectionChanged;

        /// <summary>
        /// Gets the overall count of T.
        /// </summary>
        /// <value>The overall count.</value>
        int OverallCount { get; }

        /// <summary>
        /// Fetches the range. DataPageSize and startIndex are handled Internal
        /// </summary>
        /// <param name="startIndex">Start of Page</param>
        /// <param name="pageCount">The page count.</param>
        /// <param name="overallCount">The overall count.</param>
        /// <returns>List of Pages</returns>
        IList<T> FetchRange(int startIndex, int pageCount, out int overallCount);

        /// <summary>
        /// Fetches the specified T by the specified key.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns>Return the T entity</returns>
        T Fetch(string key);

        /// <summary>
        /// Gets the index of the key container the T entity in the DataContext.
        /// </summary>
        /// <param name="key">Key of the item</param>
        /// <returns>Return the index of the item</returns>
        int GetIndexForKey(string key);

        /// <summary>
        /// Gets the key for the given item.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns>return Key of the given item</returns>
        string GetKeyForItem(T item);
    }

    /// <summary>
    /// Interface for the Virtualizing Collection
    /// </summary>
    public interface IVirtualizingCollection
    {
        /// <summary>
        /// Occurs when the Collection is Changed
        /// </summary>
        event VirtualCollectionChangedEventHandler VirtualCollectionChanged;

        /// <summary>
        /// Gets the index for key. The given key depend on the underlaying virtualizing container provider
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns></returns>
        int GetIndexForKey(string key);

        /// <summary>
        /// Occurs when the virtual collection is reset.
        /// </summary>
        event EventHandler VirtualCollectionResetted;
    }

    /// <summary>
    /// Handler for changes of a virtual collection
    /// </summary>
    public delegate void VirtualCollectionChangedEventHandler(object sender, VirtualCollectionChangedEventArgs e);
}
