/*
 * Small helpers on system types used across the library: text and bytes, strings, arrays, types
 * and objects (namespace Sys), and dictionaries and collections (namespace Sys.Collections).
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace At.Soldera.Sms2.Shared.Utils.Extensions.Sys
{
    public static class SysExtensions
    {
        /// <summary>Decodes the bytes as text, by default as UTF-8.</summary>
        public static string MakeString(this byte[] data, Encoding encoding = null)
        {
            return (encoding ?? Encoding.UTF8).GetString(data);
        }

        /// <summary>Encodes the text as bytes, by default as UTF-8, the reverse of MakeString.</summary>
        public static byte[] MakeBytes(this string data, Encoding encoding = null)
        {
            return (encoding ?? Encoding.UTF8).GetBytes(data);
        }

        public static bool IsNullOrEmpty(this string value)
        {
            return string.IsNullOrEmpty(value);
        }

        public static bool IsNotNullOrEmpty(this string value)
        {
            return !string.IsNullOrEmpty(value);
        }

        public static string NullForEmptyOrWhiteSpace(this string value)
        {
            return string.IsNullOrWhiteSpace(value) ? null : value;
        }

        public static TOut[] Convert<TIn, TOut>(this TIn[] items, Func<TIn, TOut> converter)
        {
            return items.Select(converter).ToArray();
        }

        public static bool IsNotEmpty<T>(this T[] items)
        {
            return items != null && items.Length > 0;
        }

        public static bool IsEqual(this byte[] left, byte[] right)
        {
            return left == right || (left != null && right != null && left.SequenceEqual(right));
        }

        /// <summary>True when <paramref name="type"/> is the same as or derives from / implements this type.</summary>
        public static bool IsBaseOf(this Type baseType, Type type)
        {
            return baseType.IsAssignableFrom(type);
        }

        /// <summary>The full name and the assembly's simple name, as Type.GetType reads them back.</summary>
        public static string GetShortAssemblyName(this Type type)
        {
            return type.FullName + ", " + type.Assembly.GetName().Name;
        }

        public static Type GetObjectType(this object value)
        {
            return value == null ? null : value.GetType();
        }
    }

    public static class ObjectExtensions
    {
        public static string ToObjectString(object value)
        {
            return value == null ? "null" : value.ToString();
        }

        public static string GetTypeName(object value, string nullName)
        {
            return value == null ? nullName : value.GetType().FullName;
        }
    }
}

namespace At.Soldera.Sms2.Shared.Utils.Extensions.Sys.Collections
{
    public static class CollectionExtensions
    {
        /// <summary>The value of the key, or the default when the key (or a null key) is missing.</summary>
        public static TValue Get<TKey, TValue>(this IDictionary<TKey, TValue> map, TKey key)
        {
            TValue value;
            return key != null && map.TryGetValue(key, out value) ? value : default(TValue);
        }

        public static bool IsEmpty<T>(this ICollection<T> items)
        {
            return items.Count == 0;
        }

        public static string ToArrayString<T>(this IEnumerable<T> items)
        {
            return "[" + string.Join(", ", items) + "]";
        }
    }
}
