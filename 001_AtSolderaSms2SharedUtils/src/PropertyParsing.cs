/*
 * Reads typed settings from a string-to-string property dictionary. Every method returns the
 * caller's default when the key is absent, and all except ParseString also return it when the text
 * cannot be converted. Conversion failures are caught and logged as warnings, or as errors for IP
 * addresses, so they do not propagate to the caller. Array values are split on the shared
 * PropertiesArraySeparator.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Reflection;
using log4net;

namespace At.Soldera.Sms2.Shared.Utils
{
    public class PropertyParsing
    {
        /// <summary>
        /// A multi-character separator, so a single semicolon or slash inside an element does not
        /// split it.
        /// </summary>
        public static readonly string PropertiesArraySeparator = "/;/";
        private static readonly ILog Logger = log4net.LogManager.GetLogger(
            MethodBase.GetCurrentMethod().DeclaringType);

        public static string[] ParseStringArray(Dictionary<string, string> properties, string propKey,
            string[] defaultValue)
        {
            string val;
            if (!properties.TryGetValue(propKey, out val))
                return defaultValue;

            string[] returnValue;
            try
            {
                // Empty pieces are dropped: "a/;//;/b" gives ["a","b"], and a value made only of
                // separators gives an empty array rather than the default.
                returnValue = val.Split(new[] { PropertiesArraySeparator },
                    StringSplitOptions.RemoveEmptyEntries);
            }
            catch (Exception ex)
            {
                Logger.Warn("Parsing of string array '" + propKey + "' from configuration fails", ex);
                returnValue = defaultValue;
            }
            return returnValue;
        }

        public static int[] ParseIntArray(Dictionary<string, string> properties, string propKey, int[] defaultValue)
        {
            string val;
            if (!properties.TryGetValue(propKey, out val))
                return defaultValue;

            int[] returnValue;
            try
            {
                var strings = val.Split(new[] { PropertiesArraySeparator }, 
                    StringSplitOptions.RemoveEmptyEntries);
                // One bad element discards the whole array: for "1/;/x", int.Parse throws on "x"
                // and the default is returned, not a partial result.
                returnValue = new int[strings.Length];
                for (var i = 0; i < strings.Length; i++)
                    returnValue[i] = int.Parse(strings[i]);
            }
            catch (Exception ex)
            {
                Logger.Warn("Parsing of integer array '" + propKey + "' from configuration fails", ex);
                returnValue = defaultValue;
            }
            return returnValue;
        }

        public static int ParseInt(Dictionary<string, string> properties, string propKey, int defaultValue, int minValue,
            int maxValue)
        {
            string val;
            if (!properties.TryGetValue(propKey, out val))
                return defaultValue;

            int returnValue;
            try
            {
                // Non-numeric text, or a number beyond the Int32 range, throws here and reaches
                // the catch.
                returnValue = int.Parse(val);
                // Bounds are inclusive: with minValue 1 and maxValue 10, "10" is kept and "11" is
                // logged and replaced by the default.
                if (returnValue < minValue || returnValue > maxValue)
                {
                    Logger.Warn("Parsing of integer '" + propKey +
                                "' from configuration fails, because read value " +
                                returnValue + " is out of range");
                    returnValue = defaultValue;
                }
            }
            catch (Exception ex)
            {
                Logger.Warn("Parsing of integer '" + propKey + "' from configuration fails", ex);
                returnValue = defaultValue;
            }
            return returnValue;
        }

        public static bool ParseBool(Dictionary<string, string> properties, string propKey, bool defaultValue)
        {
            string val;
            if (!properties.TryGetValue(propKey, out val))
                return defaultValue;

            bool returnValue;
            try
            {
                // Only "true" or "false" are accepted, in any case; "1" or "yes" yield the
                // default.
                returnValue = bool.Parse(val);
            }
            catch (Exception ex)
            {
                Logger.Warn("Parsing of boolean '" + propKey + "' from configuration fails", ex);
                returnValue = defaultValue;
            }
            return returnValue;
        }

        public static string ParseString(Dictionary<string, string> properties, string propKey, string defaultValue)
        {
            string val;
            // No conversion is done, so any present value, even an empty one, is returned as is.
            return !properties.TryGetValue(propKey, out val) ? defaultValue : val;
        }

        public static object ParseEnum(Dictionary<string, string> properties, string propKey, Type enumType,
            Enum defaultValue)
        {
            string val;
            if (!properties.TryGetValue(propKey, out val))
                return defaultValue;

            object returnValue;
            try
            {
                // Matching ignores case, and numeric text is accepted even if no member has that
                // value; the result is boxed, so callers must cast it.
                returnValue = Enum.Parse(enumType, val, true);
            }
            catch (Exception ex)
            {
                Logger.Warn("Parsing of " + enumType + " '" + propKey + "' from configuration fails", ex);
                returnValue = defaultValue;
            }
            return returnValue;
        }

        public static IPAddress ParseIpAddress(Dictionary<string, string> properties, string propKey,
            IPAddress defaultValue)
        {
            string val;
            if (!properties.TryGetValue(propKey, out val))
                return defaultValue;

            IPAddress returnValue;
            try
            {
                // Text that is not an address literal is treated as a host name and resolved
                // through DNS, taking the first address returned; a failed lookup or an empty list
                // ends in the catch.
                if (!IPAddress.TryParse(val, out returnValue))
                    returnValue = IPAddress.Parse(Dns.GetHostEntry(val).AddressList[0].ToString());
            }
            catch (Exception ex)
            {
                if (Logger.IsErrorEnabled)
                    Logger.ErrorFormat("Parsing of IP address '{0}' : {1} from configuration fails", val, ex);

                returnValue = defaultValue;
            }

            return returnValue;
        }
    }
}
