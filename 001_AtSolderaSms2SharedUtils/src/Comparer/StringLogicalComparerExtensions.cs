/*
 * Extension methods let any string be compared with another in natural order by calling
 * LogicalCompare on it. Each overload only picks a StringLogicalComparer, either the shared
 * default or one created for the given culture, case setting or compare options, and returns its
 * Compare result unchanged. The result keeps the usual sign convention, so it can be used directly
 * inside sort callbacks.
 */
using System.Globalization;

namespace At.Soldera.Sms2.Shared.Utils.Comparer {
    /// <summary>
    /// Provides extensions for the <see cref="StringLogicalComparer"/>.
    /// </summary>
    public static class StringLogicalComparerExtensions {

        /// <summary>
        /// Compares the two strings logical instead of Win32 default
        /// and returns an integer which indicates the order of them.
        /// </summary>
        /// <param name="x">The first string to compare.</param>
        /// <param name="y">The second string to compare.</param>
        /// <returns>An value which indicates the order of the two strings.
        /// smaller than zero for being smaller, zero if they are equal,
        /// and higher than zero for being greater.</returns>
        public static int LogicalCompare(this string x, string y) {
            // Uses the shared Default instance, so this overload builds no comparer per call.
            return StringLogicalComparer.Default.Compare(x, y);
        }

        /// <summary>
        /// Compares the two strings logical instead of Win32 default
        /// and returns an integer which indicates the order of them.
        /// </summary>
        /// <param name="x">The first string to compare.</param>
        /// <param name="y">The second string to compare.</param>
        /// <param name="culture">The culture to use.</param>
        /// <returns>An value which indicates the order of the two strings.
        /// smaller than zero for being smaller, zero if they are equal,
        /// and higher than zero for being greater.</returns>
        public static int LogicalCompare(this string x, string y, CultureInfo culture) {
            // Builds a new comparer on every call; code comparing many strings with one culture
            // can create a comparer once through StringLogicalComparer.Create and reuse it.
            return StringLogicalComparer.Create(culture).Compare(x, y);
        }
        /// <summary>
        /// Compares the two strings logical instead of Win32 default
        /// and returns an integer which indicates the order of them.
        /// </summary>
        /// <param name="x">The first string to compare.</param>
        /// <param name="y">The second string to compare.</param>
        /// <param name="culture">The culture to use.</param>
        /// <param name="ignoreCase">Flag indicates whether the case
        /// of the strings should be ignored.</param>
        /// <returns>An value which indicates the order of the two strings.
        /// smaller than zero for being smaller, zero if they are equal,
        /// and higher than zero for being greater.</returns>
        public static int LogicalCompare(this string x, string y, CultureInfo culture, bool ignoreCase) {
            // The same as the culture overload, with ignoreCase passed on to the created comparer.
            return StringLogicalComparer.Create(culture, ignoreCase).Compare(x, y);
        }
        /// <summary>
        /// Compares the two strings logical instead of Win32 default
        /// and returns an integer which indicates the order of them.
        /// </summary>
        /// <param name="x">The first string to compare.</param>
        /// <param name="y">The second string to compare.</param>
        /// <param name="culture">The culture to use.</param>
        /// <param name="options">Options how the string should be compared.</param>
        /// <returns>An value which indicates the order of the two strings.
        /// smaller than zero for being smaller, zero if they are equal,
        /// and higher than zero for being greater.</returns>
        public static int LogicalCompare(this string x, string y, CultureInfo culture, CompareOptions options) {
            // CompareOptions give finer control than the boolean overload, e.g. combining case and
            // width rules, and are passed through to Create unchanged.
            return StringLogicalComparer.Create(culture, options).Compare(x, y);
        }
    }
}
