using System;

namespace At.Soldera.Sms2.Shared.Utils.Disposables
{
    public class DisposeDelegate<T> : IDisposable
    {
        protected Func<T> DelegateFunc { get; set; }

        public DisposeDelegate(Func<T> delegateFunc)
        {
            DelegateFunc = delegateFunc;
        }

        protected DisposeDelegate()
        {
        }

        public void Dispose()
        {
            DelegateFunc();
        }

        public T DisposeWithResult()
        {
            return DelegateFunc();
        }
    }

    public class DisposeDelegateAction : DisposeDelegate<object>
    {
        public DisposeDelegateAction(Action delegateAction)
        {
            DelegateFunc = () =>
            {
                delegateAction();

                return null;
            };
        }
    }
}
