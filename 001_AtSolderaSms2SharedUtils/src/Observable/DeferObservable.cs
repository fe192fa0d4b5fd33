/*
 * Sits between a source observable and its own subscribers, passing notifications straight through
 * except while a Defer handle is open, when they are queued. The constructor subscribes this
 * instance to the source, and ExecuteOrDefer decides per notification, under deferLock, whether to
 * run or queue. Disposing the last Defer handle starts a task that runs the queue in order.
 * deferCount, draining, IsDeferActive and deferredActions are shared across threads and only
 * changed under deferLock.
 */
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

        /// <summary>
        /// deferCount counts open Defer handles; draining is true while one drain task owns the
        /// queue, so a second one is not started.
        /// </summary>
        private int deferCount;
        private bool draining;

        public DeferObservable(IObservable<TSource> sourceObservable)
        {
            if (sourceObservable == null)
                throw new ArgumentNullException("sourceObservable");

            observers = new ObserverComposite<TSource>();
            sourceObservableSubscription = sourceObservable.Subscribe(this);
        }


        public bool IsDeferActive { get; private set; }


        /// <summary>
        /// Example: two Defer calls give count 2 and OnNext(a) is queued; disposing the first
        /// handle leaves count 1 and no drain, disposing the second starts the drain, which runs a
        /// and then clears IsDeferActive.
        /// </summary>
        public IDisposable Defer()
        {
            lock (deferLock)
            {
                if (++deferCount == 1)
                    IsDeferActive = true;
            }

            return new DisposeDelegate<Task>(() =>
            {
                var drain = false;

                lock (deferLock)
                {
                    // a drain already running takes on what was queued since
                    if (--deferCount == 0 && !draining)
                    {
                        drain = draining = true;
                    }
                }

                // A task is started on every disposal; when this disposal did not claim the drain,
                // drain is false and the loop ends at once.
                var task = Task.Factory.StartNew(() =>
                {
                    Action[] executeActions;
                    // defer stays active until the queue is empty, so newer notifications queue behind the deferred ones
                    while (drain && (executeActions = TakeDeferredActions()).Length > 0)
                    {
                        foreach (var action in executeActions)
                        {
                            try
                            {
                                action();
                            }
                            catch (Exception ex)
                            {
                                Logger.Error("error on defered job execution", ex);
                            }
                        }
                    }
                }, CancellationToken.None, TaskCreationOptions.None, TaskScheduler.Default);
                task.ContinueWith(c => Logger.Error("error on defered job execution", c.Exception), TaskContinuationOptions.OnlyOnFaulted);
                return task;
            });
        }

        /// <summary>
        /// Hands out the queue only when no Defer is open; if one reopened during a drain it
        /// returns nothing, resets draining and keeps the queue, so that handle's disposal drains
        /// it later.
        /// </summary>
        private Action[] TakeDeferredActions()
        {
            lock (deferLock)
            {
                var executeActions = deferCount == 0 ? deferredActions.ToArray() : new Action[0];
                if (executeActions.Length == 0)
                {
                    IsDeferActive = deferCount > 0;
                    draining = false;
                }
                else
                {
                    deferredActions.Clear();
                }

                return executeActions;
            }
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

        /// <summary>
        /// The action runs on the caller's thread outside the lock, so observer callbacks never
        /// hold deferLock.
        /// </summary>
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

        /// <summary>
        /// Only ends the source subscription; subscribers are not sent OnCompleted.
        /// </summary>
        public void Dispose()
        {
            sourceObservableSubscription.Dispose();
        }
    }
}
