/*
 * Compares strings in natural order: runs of digits compare by their number, the text between
 * them by the culture's rules, so "Item 2" sorts before "Item 10". Null sorts first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace At.Soldera.Sms2.Shared.Utils.Comparer {
    /// <summary>
    /// Implements both the generic and the non-generic interface, so one instance sorts typed
    /// string lists and object lists alike.
    /// </summary>
    public class StringLogicalComparer : IComparer<string>, IComparer {
        private readonly CompareInfo compareInfo;
        private readonly CompareOptions options;

        /// <summary>
        /// Private, so instances come only from the Create overloads; only the culture's
        /// CompareInfo is kept.
        /// </summary>
        private StringLogicalComparer(CultureInfo culture, CompareOptions options) {
            this.compareInfo = culture.CompareInfo;
            this.options = options;
        }

        /// <summary>The comparer of the current culture, case-sensitive.</summary>
        public static StringLogicalComparer Default { get; } = Create(CultureInfo.CurrentCulture);

        /// <summary>The default comparer for objects, compared by their string form.</summary>
        public static IComparer StringSort => Default;

        public static StringLogicalComparer Create(CultureInfo culture) {
            return Create(culture, CompareOptions.None);
        }

        public static StringLogicalComparer Create(CultureInfo culture, bool ignoreCase) {
            return Create(culture, ignoreCase ? CompareOptions.IgnoreCase : CompareOptions.None);
        }

        public static StringLogicalComparer Create(CultureInfo culture, CompareOptions options) {
            return new StringLogicalComparer(culture, options);
        }

        public int Compare(object x, object y) {
            // Each object is compared by its ToString text; a null object stays null rather than
            // becoming text.
            return Compare(x == null ? null : x.ToString(), y == null ? null : y.ToString());
        }

        public int Compare(string x, string y) {
            if (x == null || y == null) {
                // Both null gives 0, only x null gives -1, only y null gives 1.
                return x == null ? (y == null ? 0 : -1) : 1;
            }
            int i = 0, j = 0;
            while (i < x.Length && j < y.Length) {
                // Each pass takes the next maximal run of digits or of non-digits from both
                // strings, each at its own position.
                int endX = Run(x, i), endY = Run(y, j);
                string partX = x.Substring(i, endX - i), partY = y.Substring(j, endY - j);
                // Runs compare as numbers only when both are digits; a digit run against text goes
                // to the culture compare. For "Item 10" against "Item 2", the runs "Item " tie,
                // then "10" against "2" gives 1.
                int result = char.IsDigit(x[i]) && char.IsDigit(y[j])
                    ? CompareNumbers(partX, partY)
                    : compareInfo.Compare(partX, partY, options);
                if (result != 0) {
                    return result;
                }
                i = endX;
                j = endY;
            }
            // Reached when one string ran out with all runs tied; the one with text left sorts
            // after, so "ab" against "ab1" compares 0 with 1 and gives -1.
            return (x.Length - i).CompareTo(y.Length - j);
        }

        private static int Run(string s, int start) {
            // Needs start below the length; Compare only calls it inside its loop, where that
            // holds.
            bool digits = char.IsDigit(s[start]);
            int end = start;
            while (end < s.Length && char.IsDigit(s[end]) == digits) {
                end++;
            }
            return end;
        }

        private static int CompareNumbers(string x, string y) {
            string a = x.TrimStart('0'), b = y.TrimStart('0');
            // Numbers compare without parsing, so long runs never overflow: fewer significant
            // digits is smaller, and equal counts go by ordinal digit order. If the values tie,
            // the shorter original sorts first, so "7" comes before "007".
            int result = a.Length != b.Length ? a.Length.CompareTo(b.Length) : string.CompareOrdinal(a, b);
            return result != 0 ? result : x.Length.CompareTo(y.Length);
        }
    }
}
