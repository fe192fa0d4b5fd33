/*
 * Wraps a Lazy<T> that can be swapped out, so the same factory builds the value again on the next
 * read. The factory gets false for the first build and true for builds after Reset, while the
 * Func<T> overload ignores that flag.
 */
namespace At.Soldera.Sms2.Shared.Utils.Lazy
{
    using System;
    using System.Threading;

    public class LazyResetWrapper<T> 
    {
        private readonly ValueFactoryDelegate valueFactory;

        public delegate T ValueFactoryDelegate(bool isReset);
        
        private readonly LazyThreadSafetyMode mode;
        
        public LazyResetWrapper(ValueFactoryDelegate valueFactory, LazyThreadSafetyMode mode = LazyThreadSafetyMode.ExecutionAndPublication)
        {
            this.valueFactory = valueFactory;
            this.mode = mode;
            this.Lazy = new Lazy<T>(() => this.valueFactory(false), this.mode);
        }

        public LazyResetWrapper(Func<T> valueFactory, LazyThreadSafetyMode mode = LazyThreadSafetyMode.ExecutionAndPublication)
        {
            this.valueFactory = (b) => valueFactory();
            this.mode = mode;
            this.Lazy = new Lazy<T>(() => this.valueFactory(false), this.mode);
        }

        public Lazy<T> Lazy { get; private set; }

        public T Value => this.Lazy.Value;

        public void Reset()
        {
            // Replaces the Lazy instead of clearing it, so a caller holding the old Lazy keeps its
            // old value, and the factory runs again only when Value is next read.
            this.Lazy = new Lazy<T>(() => this.valueFactory(true), this.mode);
        }
    }
}
