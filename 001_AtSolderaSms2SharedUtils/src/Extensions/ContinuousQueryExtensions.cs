/*
 * Builds sorted read-only collections over a list by wrapping it in a
 * SortingReadOnlyContinuousCollection keyed on a string selector. Each overload passes the same
 * key selector twice, once as the sort key and once to a StringLogicalComparerBase that carries
 * the sort direction, and supplies CancellationToken.None.
 */
using ContinuousLinq.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Threading;
using At.Soldera.Sms2.Shared.Utils.Comparer;

namespace At.Soldera.Sms2.Shared.Utils.Extensions
{
    public static class ContinuousQueryExtensions
    {
        /// <summary>
        /// Returns an <see cref="OrderedReadOnlyContinuousCollection{TSource}"/> that represents
        /// an ordering of items in the data source.
        /// </summary>
        public static OrderedReadOnlyContinuousCollection<TSource> COrderByAlphaNumeric<TSource>(this IList<TSource> source, Expression<System.Func<TSource, string>> keySelector, bool isDisposingGrouop) where TSource : class
        {
            // This is the only overload that lets the caller set the fourth constructor argument;
            // the other overloads pass false there.
            return new SortingReadOnlyContinuousCollection<TSource, string>(
                source, keySelector, false, isDisposingGrouop, CancellationToken.None,
                new StringLogicalComparerBase<TSource>(keySelector, ListSortDirection.Ascending));
        }

        public static OrderedReadOnlyContinuousCollection<TSource> COrderByAlphaNumeric<TSource>(this IList<TSource> source, Expression<System.Func<TSource, string>> keySelector) where TSource : class
        {
            // Ascending order, identical to calling the overload above with false.
            return new SortingReadOnlyContinuousCollection<TSource, string>(
                source, keySelector, false, false, CancellationToken.None,
                new StringLogicalComparerBase<TSource>(keySelector, ListSortDirection.Ascending));
        }
        public static OrderedReadOnlyContinuousCollection<TSource> COrderByAlphaNumericDescending<TSource>(this IList<TSource> source, Expression<System.Func<TSource, string>> keySelector) where TSource : class
        {
            // Differs from the ascending overload only in the Descending direction handed to the
            // comparer.
            return new SortingReadOnlyContinuousCollection<TSource, string>(
               source, keySelector, false, false, CancellationToken.None,
               new StringLogicalComparerBase<TSource>(keySelector, ListSortDirection.Descending));
        }

    }
}
