// Stand-in for the one member of ServiceStack v3's ServiceStack.Common that the project calls
// (no registry serves that version): ToList<T> over an untyped sequence.
using System.Collections;
using System.Collections.Generic;

namespace ServiceStack.Common.Extensions
{
    public static class EnumerableExtensions
    {
        public static List<T> ToList<T>(this IEnumerable items)
        {
            var list = new List<T>();
            foreach (var item in items)
            {
                list.Add((T)item);
            }
            return list;
        }
    }
}
