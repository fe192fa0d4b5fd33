/*
 * Holds one page of a virtualized list as a set of DataWrapper slots that belong to this page,
 * identified by a DataPageKey. The constructor creates placeholder wrappers with absolute list
 * indexes. Populate then fills them in order with loaded items and marks the page populated.
 * Disposing, either explicitly or through the finalizer, passes the key to the DisposeAction that
 * the owner set.
 */
namespace At.Soldera.Sms2.Shared.Utils.Collections.DataVirtualization
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;

    public class DataPage<T> : INotifyPropertyChanged, IEquatable<DataPage<T>>, IDisposable
        where T : class
    {
        /// <summary>
        /// Identity of the page; Equals and the dispose callback use only this key.
        /// </summary>
        private readonly DataPageKey dataPageKey;
        private bool disposed;
        public int PageLenth { get; private set; }
        public int PageIndex { get { return this.dataPageKey.PageIndex; } }

        public DataPage(DataPageKey dataPageKey, int offset, int pageLength)
        {
            this.dataPageKey = dataPageKey;
            this.PageLenth = pageLength;

            Items = new List<DataWrapper<T>>(pageLength);

            // Indexes are absolute, not page-relative: offset 20 with length 3 gives wrappers 20,
            // 21 and 22.
            for (int i = 0; i < pageLength; i++)
            {
                // set wrapper indexes approprietly
                Items.Add(this.CreateDataWrapper(offset + i));
            }
        }

        private DataWrapper<T> CreateDataWrapper(int index, Action<DataWrapper<T>> initAction = null)
        {
            var wrapper = new DataWrapper<T>(index, this);

            if (initAction != null)
            {
                initAction(wrapper);
            }

            return wrapper;
        }

        public bool IsPopulated { get; internal set; }
        public bool IsUiPopulated { get; private set; }

        public IList<DataWrapper<T>> Items { get; private set; }

        public void Populate(IList<T> newItems)
        {
            var index = 0;
            if (newItems == null)
            {
                System.Diagnostics.Debugger.Break();
            }

            // Items pair with existing wrappers by position, and wrappers past newItems.Count keep
            // their data. Extra items get new wrappers numbered on from the last filled index:
            // with wrappers 20–22 and five items, the extras become 23 and 24.
            for (var i = 0; i < newItems.Count; i++)
            {
                if (i < this.Items.Count)
                {
                    // The item is already existing. Probably loaded via ISPOPULATED
                    this.Items[i].Data = newItems[i];
                    index = this.Items[i].Index;
                    continue;
                }

                // add it
                index++;
                var idx = index;
                this.Items.Add(this.CreateDataWrapper(idx, wrapper => wrapper.Data = newItems[i]));
            }

            this.IsPopulated = true;
            this.IsUiPopulated = true;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // Copying the handler first keeps a concurrent unsubscribe from nulling it between the
            // check and the call.
            var handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public bool Equals(DataPage<T> other)
        {
            if (other == null)
            {
                return false;
            }

            // Pages with equal keys are equal even if their items differ.
            return this.dataPageKey.Equals(other.dataPageKey);
        }

        internal delegate void DisposeActionDelegate(DataPageKey dataPageKey);

        internal DisposeActionDelegate DisposeAction { get; set; }

        public void Dispose()
        {
            this.Dispose(true);
            // This stops the finalizer from running the dispose logic again.
            GC.SuppressFinalize(this);
        }

        ~DataPage()
        {
            this.Dispose(false);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Later calls return here, so the DisposeAction runs only on the first call.
            if (this.disposed)
            {
                return;
            }

            var da = this.DisposeAction;
            if (da != null)
            {
                da(this.dataPageKey);
            }

            this.disposed = true;
        }
    }
}
