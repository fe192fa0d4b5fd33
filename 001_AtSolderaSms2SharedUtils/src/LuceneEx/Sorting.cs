/*
 * Builds SortOrder instances from field names, either starting a new one or, as extension methods,
 * appending to an existing clause, and maps SortDirections values.
 */
using System.Linq;

namespace At.Soldera.Sms2.Shared.Utils.LuceneEx
{
    public static class Sorting
    {
        public static SortOrder OrderBy(string name)
        {
            return new SortOrder().Add(new SortAscending(name));
        }

        public static SortOrder OrderByDesc(string name)
        {
            return new SortOrder().Add(new SortDescending(name));
        }

        /// <summary>
        /// Each name in the array becomes its own ascending entry in array order; a null array
        /// makes Select throw ArgumentNullException.
        /// </summary>
        public static SortOrder OrderBy(string[] names)
        {
            return new SortOrder().AddRange(names.Select(i => new SortAscending(i)));
        }

        public static SortOrder OrderByDesc(string[] names)
        {
            return new SortOrder().AddRange(names.Select(i => new SortDescending(i)));
        }

        /// <summary>
        /// The extension forms change the passed clause and return that same object rather than a
        /// copy.
        /// </summary>
        public static SortOrder OrderBy(this SortOrder clause, string name)
        {
            clause.Add(new SortAscending(name));
            return clause;
        }

        public static SortOrder OrderBy(this SortOrder clause, string[] names)
        {
            clause.AddRange(names.Select(i => new SortAscending(i)));
            return clause;
        }

        public static SortOrder OrderByDesc(this SortOrder clause, string name)
        {
            clause.Add(new SortDescending(name));
            return clause;
        }

        public static SortOrder OrderByDesc(this SortOrder clause, string[] names)
        {
            clause.AddRange(names.Select(i => new SortDescending(i)));
            return clause;
        }

        /// <summary>
        /// Only Desc maps to Asc; every other value, Asc included, maps to Desc.
        /// </summary>
        public static SortDirections Revert(this SortDirections direction)
        {
            return direction == SortDirections.Desc
                ? SortDirections.Asc
                : SortDirections.Desc;
        }

        /// <summary>
        /// Returns true only for Desc; every other direction gives false.
        /// </summary>
        public static bool ToLuceneSort(this SortDirections direction)
        {
            return direction == SortDirections.Desc;
        }
    }
}
