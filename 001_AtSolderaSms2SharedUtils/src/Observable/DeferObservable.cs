using System;
using System.Collections.Generic;
using System.Threading;
using At.Soldera.Sms2.Shared.Utils.Disposables;
using System.Threading.Tasks;

namespace At.Soldera.Sms2.Shared.Utils.Observable
{
    public class DeferObservable<TSource> : IObservable<TSource>, IObserver<TSource>, IDisposable
    {
        static readonly log4net.ILog Logger = log4net.LogManager.GetLogger(typeof(DeferObservable<TSource>));

        private readonly object deferLock = new object();
        private readonly Queue<Action> deferredActions = new Queue<Action>();

        private readonly ObserverComposite<TSource> observers;
        private readonly IDisposable sourceObservableSubscription;

        private int deferCount;

        public DeferObservable(IObservable<TSource> sourceObservable)
        {
            if (sourceObservable == null)
                throw new ArgumentNullException("sourceObservable");

            observers = new ObserverComposite<TSource>();
            sourceObservableSubscription = sourceObservable.Subscribe(this);
        }


        public bool IsDeferActive { get; private set; }


        public IDisposable Defer()
        {
            lock (deferLock)
            {
                if (++deferCount == 1)
                    IsDeferActive = true;
            }

            return new DisposeDelegate<Task>(() =>
            {
                Action[] executeActions = new Action[0];

                lock (deferLock)
                {
                    if (--deferCount == 0)
                    {
                        IsDeferActive = false;
                        executeActions = deferredActions.ToArray();
                        deferredActions.Clear();
                    }
                }

                var task = Task.Factory.StartNew(() =>
                {
                    foreach (var action in executeActions)
                    {
                        action();
                    }
                }, CancellationToken.None, TaskCreationOptions.None, TaskScheduler.Default);
                task.ContinueWith(c => Logger.Error("error on defered job execution", c.Exception), TaskContinuationOptions.OnlyOnFaulted);
                return task;
            });
        }

        public IDisposable Subscribe(IObserver<TSource> observer)
        {
            return observers.AddObserver(observer);
        }

        public void OnNext(TSource value)
        {
            ExecuteOrDefer(() => this.observers.NotifyObservers(value));
        }

        public void OnError(Exception error)
        {

            ExecuteOrDefer(() => this.observers.OnError(error));
        }

        public void OnCompleted()
        {
            ExecuteOrDefer(() => this.observers.OnCompleted());
        }

        private void ExecuteOrDefer(Action action)
        {
            lock (deferLock)
            {
                if (IsDeferActive)
                {
                    deferredActions.Enqueue(action);
                    return;
                }
            }
            action();
        }

        public void Dispose()
        {
            sourceObservableSubscription.Dispose();
        }
    }
}
