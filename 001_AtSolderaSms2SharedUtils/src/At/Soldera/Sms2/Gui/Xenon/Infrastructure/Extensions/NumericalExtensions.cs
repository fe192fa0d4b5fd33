using System;

namespace At.Soldera.Sms2.Gui.Xenon.Infrastructure.Extensions
{

    /// <summary>
    /// <see cref="NumericalExtensions"/> provides some handy extension methods for a variety 
    /// of numerical types.
    /// </summary>
    public static class NumericalExtensions
    {
        /// <summary>
        /// Determines whether this instance is between upper and lower bound (both inclusive).
        /// </summary>
        /// <param name="value">The instance to evaluate.</param>
        /// <param name="a">The lower bound.</param>
        /// <param name="b">The upper bound.</param>
        /// <returns>
        ///     <c>true</c> if it is between the specified low and up values; otherwise, <c>false</c>.
        /// </returns>
        public static bool Between(this int value, int a, int b)
        {
            return value.Between<int>(a, b);
        }

        /// <summary>
        /// Determines whether this instance is between upper and lower bound (both inclusive).
        /// </summary>
        /// <param name="actual">The instance to evaluate.</param>
        /// <param name="lower">The lower bound.</param>
        /// <param name="upper">The upper bound.</param>
        /// <returns>
        ///     <c>true</c> if it is between the specified low and up values; otherwise, <c>false</c>.
        /// </returns>
        public static bool Between<T>(this T actual, T lower, T upper)
            where T : IComparable<T>
        {
            return (actual.CompareTo(lower) >= 0) && (actual.CompareTo(upper) <= 0);
        }
    }
}
