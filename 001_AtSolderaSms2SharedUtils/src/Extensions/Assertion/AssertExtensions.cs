using System;
using System.Collections.Concurrent;
using System.Text.RegularExpressions;
using At.Soldera.Sms2.Shared.Utils.Extensions.Sys;
using At.Soldera.Sms2.Shared.Utils.Maths;

namespace At.Soldera.Sms2.Shared.Utils.Extensions.Assertion
{
    /// <summary>
    /// Provides useful extensions designed to assert actions on collections
    /// and other items. Inspired by unit test assertion principles.
    /// </summary>
    public static class AssertExtensions
    {
        /// <summary>Asserts the wrapped instance equals that expected.</summary>
        /// <typeparam name="T">The wrapped object type.</typeparam>
        /// <param name="value">The value.</param>
        /// <param name="expected">The expected value.</param>
        /// <param name="name">The optional object name (default is 'value').</param>
        /// <returns>The fluent assertion object.</returns>
        public static T AssertEquals<T>(this T value, object expected, String name = "value")
        {
            if (!Equals(value, expected))
                throw new AssertException(name + " does not equal expected value: <" + ObjectExtensions.ToObjectString(expected) + ">, it was <" + ObjectExtensions.ToObjectString(value) + ">");
            return value;
        }

        /// <summary>Asserts the wrapped instance does not equal the expected </summary>
        /// <typeparam name="T">The wrapped object type.</typeparam>
        /// <param name="value">The value.</param>
        /// <param name="other">The value that should not be equal.</param>
        /// <param name="name">The optional object name (default is 'value').</param>
        /// <returns>The fluent assertion object.</returns>
        public static T AssertNotEquals<T>(this T value, object other, String name = "value")
        {
            if (Equals(value, other))
                throw new AssertException(name + " must not equal other value: <" + ObjectExtensions.ToObjectString(other) + ">, and was <" + ObjectExtensions.ToObjectString(value) + ">");
            return value;
        }

        /// <summary>Asserts the wrapped instance is the same instance as the expected one (reference check).</summary>
        /// <typeparam name="T">The wrapped object type.</typeparam>
        /// <param name="value">The value.</param>
        /// <param name="expected">The expected value.</param>
        /// <param name="name">The optional object name (default is 'value').</param>
        /// <returns>The fluent assertion object.</returns>
        public static T AssertSame<T>(this T value, object expected, String name = "value")
        {
            if (!ReferenceEquals(value, expected))
                throw new AssertException(name + " is not the same as other value: <" + ObjectExtensions.ToObjectString(expected) + ">, but was <" + ObjectExtensions.ToObjectString(value) + ">");
            return value;
        }
        /// <summary>Asserts the two objects are not the same (reference checks).</summary>
        /// <typeparam name="T">The wrapped object type.</typeparam>
        /// <param name="value">The instance that should not be the same.</param>
        /// <param name="other">The test value instance.</param>
        /// <param name="name">The assertion object name.</param>
        /// <returns>The original instance</returns>
        public static T AssertNotSame<T>(this T value, object other, String name = "value")
        {
            if (ReferenceEquals(value, other))
                throw new AssertException(name + " must not be identical to other value: <" + ObjectExtensions.ToObjectString(other) + ">");
            return value;
        }
        /// <summary>Asserts the object is of type T and thows an AssertionException otherwise</summary>
        /// <typeparam name="T">The type the object should be.</typeparam>
        /// <param name="o">The object to check the type of.</param>
        /// <param name="name">The name.</param>
        /// <returns>The configures assertion object(fluent).</returns>
        public static T AssertInstanceOf<T>(this object o, String name = "object")
        {
            if (!(o is T))
                throw new AssertException(name + " is not an instance of " + typeof(T) + ": type=" + ObjectExtensions.GetTypeName(o, "null"));
            return (T)o;
        }
        /// <summary>Asserts that a given class type is derived from (or equal to) type T.</summary>
        /// <typeparam name="T">The type check.</typeparam>
        /// <param name="type">The class type to check.</param>
        /// <param name="name">The optionalname of the object to check. The default is 'type'.</param>
        /// <returns>The given type if it is a sub-class of T</returns>
        public static Type AssertInstance<T>(this Type type, String name = "type")
        {
            if (!typeof(T).IsBaseOf(type))
                throw new AssertException(name + " is not an instance of " + typeof(T) + ": type=" + type);
            return type;
        }
        /// <summary>Asserts the given object is NOT null.</summary>
        /// <typeparam name="T">A class (ref type).</typeparam>
        /// <param name="o">The object to test.</param>
        /// <param name="name">The (optional) name of the object. The default name is "value".</param>
        /// <returns>The expection assertion class - fluent.</returns>
        public static T AssertNotNull<T>(this T o, String name = "value") where T : class
        {
            if ((o == null))
                throw new AssertException(name + " must not  be null");
            return o;
        }
        /// <summary>Asserts the given object is null.</summary>
        /// <typeparam name="T">A class (ref type).</typeparam>
        /// <param name="o">The object to test.</param>
        /// <param name="name">The (optional) name of the object. The default name is "value".</param>
        /// <remarks>If the object is not 'null' the assertion will fail.</remarks>
        public static void AssertNull<T>(this T o, String name = "value") where T : class
        {
            if (o != null)
                throw new AssertException(name + " must be null: type=" + typeof(T) + "; obj=" + o);
        }
        /// <summary>Asserts the given string is not null or empty.</summary>
        /// <param name="s">The string value.</param>
        /// <param name="name">The (optional) name of the string.</param>
        /// <returns>The wrapped string (fluent for assertions).</returns>
        public static String AssertNotEmpty(this String s, String name = "string")
        {
            if (string.IsNullOrEmpty(s))
                throw new AssertException(name + " must not be null nor empty string.");
            return s;
        }
        /// <summary>Asserts the given string is null or an empty string.</summary>
        /// <param name="s">The string value.</param>
        /// <param name="name">The (optional) name of the string.</param>
        /// <returns>The wrapped string (fluent for assertions).</returns>
        public static String AssertEmpty(this String s, String name = "string")
        {
            if (!string.IsNullOrEmpty(s))
                throw new AssertException(name + " must be null or empty string: <" + s + '>');
            return s;
        }
        /// <summary>Asserts the given string is null or blank (string.Empty or whitespaces )</summary>
        /// <param name="s">The string value.</param>
        /// <param name="name">The (optional) name of the string.</param>
        /// <returns>The wrapped string (fluent for assertions).</returns>
        public static String AssertBlank(this String s, String name = "string")
        {
            if (!string.IsNullOrWhiteSpace(s))
                throw new AssertException(name + " must be null or blank string: <" + s + '>');
            return s;
        }
        /// <summary>Asserts the given string is not null nor  blank (string.Empty or whitespaces )</summary>
        /// <param name="s">The string value.</param>
        /// <param name="name">The (optional) name of the string.</param>
        /// <returns>The wrapped string (fluent for assertions).</returns>
        public static String AssertNotBlank(this String s, String name = "string")
        {
            if (string.IsNullOrWhiteSpace(s))
                throw new AssertException(name + " must not be null nor blank string.");
            return s;
        }
        /// <summary>Asserts the given string must have at least the given length.</summary>
        /// <param name="s">The string value.</param>
        /// <param name="minLength">The minimal length.</param>
        /// <param name="name">The optional name.</param>
        /// <returns>The wrapped string (fluent for assertions).</returns>
        public static String AssertMinLength(this String s, int minLength, String name = "string")
        {
            if (s == null || s.Length < minLength)
                throw new AssertException(string.Format("{0} must have at least {1} characters: '{2}'", name, minLength, s));
            return s;
        }
        /// <summary>Asserts the given string matches the given pattern.</summary>
        /// <param name="value">The string to test.</param>
        /// <param name="pattern">The regular expression it should match.</param>
        /// <param name="name">The optional name of the string.</param>
        /// <returns>The wrapped string (fluent for assertions).</returns>
        public static String AssertPattern(this String value, Regex pattern, String name = "string")
        {
            if (pattern == null)
            {
                if (value == null)
                    return null;
                throw new AssertException(string.Format("pattern is null on assertion of {0}={1}", name, value));
            }
            if (value != null && pattern.IsMatch(value))
                return value;
            throw new AssertException(name + " does not match pattern '" + pattern + ": " + (value ?? "null"));
        }

        /// <summary>Asserts the wrapped instance is NOT negative (>=0).</summary>
        /// <param name="number">The number.</param>
        /// <param name="name">The optional object name (default is 'value').</param>
        /// <returns>The wrapped integer.</returns>
        public static int AssertNotNegative(this int number, String name = "value")
        {
            if (number < 0)
                throw new AssertException(name + " must not be negative: " + number);
            return number;
        }
        /// <summary>Asserts the wrapped instance is NOT negative (>=0).</summary>
        /// <param name="number">The number.</param>
        /// <param name="name">The optional object name (default is 'value').</param>
        /// <returns>The wrapped integer.</returns>
        public static int? AssertNotNegative(this int? number, String name = "value")
        {
            return number == null ? (int?)null : AssertNotNegative((int)number, name);
        }
        /// <summary>Asserts the wrapped instance is positive (>=0).</summary>
        /// <param name="number">The number.</param>
        /// <param name="name">The optional object name (default is 'value').</param>
        /// <returns>The wrapped integer.</returns>
        public static int AssertPositive(this int number, String name = "value")
        {
            if (number < 0)
                throw new AssertException(name + " must not be negative: " + number);
            return number;
        }
        /// <summary>Asserts the wrapped instance is positive (>=0).</summary>
        /// <param name="number">The number.</param>
        /// <param name="name">The optional object name (default is 'value').</param>
        /// <returns>The wrapped integer.</returns>
        public static int? AssertPositive(this int? number, String name = "value")
        {
            return number == null ? (int?)null : AssertNotNegative((int)number, name);
        }
        /// <summary>Asserts the value value is between the given min and max values.</summary>
        /// <param name="value">The integer value (e. g. `index`).</param>
        /// <param name="min">The min value.</param>
        /// <param name="max">The max value.</param>
        /// <param name="name">The optional name of the value (default it 'value').</param>
        /// <returns>The wrapped value.</returns>
        public static int AssertInRange(this int value, int min, int max, String name = "value")
        {
            NumberUtils.SwapMinMax(ref min, ref max);
            if (value < min || value > max)
                throw new AssertException(name + " out of range (" + min + ", " + max + "): " + value);
            return value;
        }
        /// <summary>Asserts the wrapped instance is in range (compares with 'CompareTo').</summary>
        /// <typeparam name="T">The type of the instance to test.</typeparam>
        /// <param name="value">The value.</param>
        /// <param name="min">The minimum.</param>
        /// <param name="max">The maximum.</param>
        /// <param name="name">The optional object name (default is 'value').</param>
        /// <returns>The wrapped integer.</returns>
        public static T AssertInRange<T>(this T value, T min, T max, String name = "value")
            where T : IComparable<T>
        {
            NumberUtils.SwapMinMax<T>(ref min, ref max);
            if (value == null || value.CompareTo(min) < 0 || value.CompareTo(max) > 0)
                throw new AssertException(name + " out of range (" + min + ", " + max + "): " + value);
            return value;
        }
        /// <summary>Asserts the value is defined in the given enum.</summary>
        /// <typeparam name="TEnum">The enum type.</typeparam>
        /// <param name="value">The integer value.</param>
        /// <param name="name">The optional name (default is 'value').</param>
        /// <returns>The check value.</returns>
        public static int AssertIsDefinedInEnum<TEnum>(this int value, String name = "value")
        {
            try
            {
                if (Enum.IsDefined(typeof(TEnum), value))
                    return value;
            }
            catch (Exception e)
            {
                throw new AssertException(name + " is not defined in Enum " + typeof(TEnum) + ": " + value, e);
            }
            throw new AssertException(name + " is not defined in Enum " + typeof(TEnum) + ": " + value);
        }

        /// <summary>Asserts the given boolean condition is true.</summary>
        /// <param name="condition">The boolean value to test.</param>
        /// <param name="name">The optional name of the object.</param>
        public static void AssertTrue(this bool condition, String name = "condition")
        {
            if (!condition)
                throw new AssertException(name + " must be true");
        }

        /// <summary>Asserts the given boolean condition is false.</summary>
        /// <param name="condition">The boolean value to test.</param>
        /// <param name="name">The optional name of the object.</param>
        public static void AssertFalse(this bool condition, String name = "condition")
        {
            if (condition)
                throw new AssertException(name + " must be false");
        }
    }
}
