/*
 * Extension helpers for deferring and for time-batching observables.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Linq;

namespace At.Soldera.Sms2.Shared.Utils.Observable
{
    public static class ObservableExtensions
    {
        public static DeferObservable<TSource> ObservableDefer<TSource>(this IObservable<TSource> observable)
        {
            return new DeferObservable<TSource>(observable);
        }

        /// <summary>
        /// With no positive interval each item becomes a one-item list on the source's thread;
        /// otherwise items move to the thread pool and are buffered per interval, and intervals
        /// with no items yield empty lists that the final Where drops.
        /// </summary>
        public static IObservable<IList<T>> BufferWithRefreshTime<T>(this IObservable<T> source, TimeSpan? refreshTimeSpan)
        {
            var observable = refreshTimeSpan == null || refreshTimeSpan.Value <= TimeSpan.Zero
                ? source.Select(args => { var list = new List<T>(); list.Add(args); return list; })
                : source.ObserveOn(ThreadPoolScheduler.Instance)
                        .Buffer(refreshTimeSpan.Value);

            return observable.Where(list => list != null && list.Count > 0);
        }
    }
}
