/*
 * Keeps a thread-safe set of observers and broadcasts OnNext, OnCompleted and OnError to a
 * snapshot of it. AddObserver returns a handle whose disposal removes the observer and reports
 * whether any remain, and each broadcast copies the set under the lock and calls observers outside
 * it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using At.Soldera.Sms2.Shared.Utils.Disposables;


namespace At.Soldera.Sms2.Shared.Utils.Observable
{
    public class ObserverComposite<T>
    {
        /// <summary>
        /// A HashSet, so adding the same observer twice keeps one entry and the first disposed
        /// handle removes it; enumeration order, and so notification order, is not insertion order
        /// by contract.
        /// </summary>
        private readonly HashSet<IObserver<T>> observers = new HashSet<IObserver<T>>();
        private readonly object observersLock = new object();

        public int RemainingObservers
        {
            get
            {
                lock (observersLock)
                {
                    return observers.Count;
                }
            }
        }

        public IDisposable AddObserver(IObserver<T> observer, Action<bool> disposedAction = null)
        {
            lock (observersLock)
            {
                observers.Add(observer);
            }
            return new DisposeDelegateAction(() =>
            {
                var hadObservers = RemoveObserver(observer);
                // disposedAction receives false once the last observer is gone, letting a caller
                // react to the set becoming empty.
                if (disposedAction != null)
                    disposedAction(hadObservers);
            });
        }

        /// <summary>
        /// Removes the observer and returns whether the composite still has observers
        /// </summary>
        /// <param name="observer">The specified observer</param>
        /// <returns>returns whether the composite still has observers</returns>
        private bool RemoveObserver(IObserver<T> observer)
        {
            lock (observersLock)
            {
                observers.Remove(observer);
                return observers.Count > 0;
            }
        }

        public void NotifyObservers(T element)
        {
            IObserver<T>[] observersTmp;
            lock (observersLock)
            {
                // Copying under the lock lets observers subscribe or unsubscribe during the
                // callbacks below without changing this loop; an exception from one observer
                // leaves the rest of the snapshot unnotified.
                observersTmp = observers.ToArray();
            }

            foreach (var observer in observersTmp)
            {
                observer.OnNext(element);
            }
        }

        public void OnCompleted()
        {
            IObserver<T>[] observersTmp;
            lock (observersLock)
            {
                observersTmp = observers.ToArray();
            }

            foreach (var observer in observersTmp)
            {
                observer.OnCompleted();
            }
        }

        public void OnError(Exception error)
        {
            IObserver<T>[] observersTmp;
            lock (observersLock)
            {
                observersTmp = observers.ToArray();
            }

            foreach (var observer in observersTmp)
            {
                observer.OnError(error);
            }
        }
    }
}
