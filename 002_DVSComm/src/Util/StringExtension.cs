/*
 * Provides helpers for UTF-16 bytes, parsing a semicolon-delimited date, truncation and
 * quoted-printable text. The UTF-8 encoders act only when a string holds a character above 255.
 * They convert it to UTF-8 and prefix a three-character marker, which DecodeUtf8QuotedPrintable
 * checks for and strips before decoding the rest.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Dvs.Comm.Util
{
	public static class StringExtension
	{
		/// <summary>
		/// UTF-16 little-endian without a preamble, two bytes per char; "A" becomes 0x41 0x00.
		/// </summary>
		public static byte[] ToByteArray(this string str)
		{
			var encoding = Encoding.Unicode;
			return encoding.GetBytes(str);
		}

		/// <summary>
		/// Fields in order are year, month, day, hour, minute and second. Extra fields are ignored,
		/// fewer than six throw IndexOutOfRangeException, and non-numbers throw FormatException.
		/// </summary>
		public static DateTime GetDateFromDelimitedString(this string s)
		{
			var items = s.Split(';');
			return new DateTime(int.Parse(items[0])
				, int.Parse(items[1]), int.Parse(items[2])
				, int.Parse(items[3]), int.Parse(items[4]), int.Parse(items[5]));
		}

		/// <summary>
		/// Null, empty and already short enough strings come back unchanged; a negative maxLength
		/// on a non-empty string makes Substring throw.
		/// </summary>
		public static string MaxLength(this string value, int maxLength)
		{
			if (string.IsNullOrEmpty(value) || value.Length <= maxLength)
				return value;
			return value.Substring(0, maxLength);
		}

		/// <summary>
		/// True when any char lies outside the Latin-1 range 0–255; an empty string gives false.
		/// </summary>
		public static bool ContainsUnicodeCharacter(this string s)
		{
			return s.Any(c => c > 255);
		}

		/// <summary>
		/// Each UTF-8 byte becomes one char of the same value, paired with a zero high byte. For
		/// example, 'Ā' (U+0100) yields bytes C4 80, which become chars U+00C4 U+0080 after the
		/// marker.
		/// </summary>
		public static string ToUtf8(this string s)
		{
			if (!s.ContainsUnicodeCharacter())
				return s;

			const string byteOrderMarkUtf8 = "\u00EF\u00BB\u00BF";

			byte[] bytes = Encoding.Unicode.GetBytes(s);
			byte[] utf8Bytes = Encoding.Convert(Encoding.Unicode, Encoding.UTF8, bytes);

			return byteOrderMarkUtf8 + utf8Bytes.Select(t => new[] { t, byte.MinValue })
				.Aggregate("", (current, utf8Container) => current + BitConverter.ToChar(utf8Container, 0));
		}

		/// <summary>
		/// Strings with no char above 255 are returned unencoded; the marker lets
		/// DecodeUtf8QuotedPrintable tell the two forms apart.
		/// </summary>
		public static string EncodeUtf8QuotedPrintable(this string value)
		{
			if (!value.ContainsUnicodeCharacter())
				return value;

			const string byteOrderMarkUtf8 = "\u00EF\u00BB\u00BF";

			byte[] bytes = Encoding.Unicode.GetBytes(value);
			byte[] utf8Bytes = Encoding.Convert(
				Encoding.Unicode
				, Encoding.UTF8
				, bytes
			);

			return byteOrderMarkUtf8 + utf8Bytes.EncodeQuotedPrintable();
		}

        /// <summary>
        /// Only input that starts with the marker is decoded. When charSet is null the rest is read
        /// as UTF-8, through the fallback in DecodeQuotedPrintable.
        /// </summary>
        public static string DecodeUtf8QuotedPrintable(this string input, string charSet = null)
        {
            const string byteOrderMarkUtf8 = "\u00EF\u00BB\u00BF";
            if (input.StartsWith(byteOrderMarkUtf8))
                return input.Remove(0, 3).DecodeQuotedPrintable(charSet);
            return input;
        }

        /// <summary>
        /// Tab and printable ASCII except '=' (61) are copied as they are. Every other byte becomes
        /// '=' plus two uppercase hex digits, so 0x3D gives "=3D" and 0xC4 gives "=C4". A trailing
        /// space or tab is then rewritten, for example as "=20".
        /// </summary>
        public static string EncodeQuotedPrintable(this System.Collections.Generic.IEnumerable<byte> utf8Bytes)
		{
			var str = new StringBuilder();

			foreach (byte b in utf8Bytes)
			{
				if (b == 0x09 || (b >= 32 && b <= 60) || (b >= 62 && b <= 126))
					str.Append(Convert.ToChar(b));
				else
				{
					str.Append('=');
					str.Append(b.ToString("X2"));
				}
			}

			if (str.Length == 0)
				return string.Empty;

			char lastChar = str[str.Length - 1];
			if (char.IsWhiteSpace(lastChar))
			{
				str.Remove(str.Length - 1, 1);
				str.Append('=');
				str.Append(((int)lastChar).ToString("X2"));
			}

			return str.ToString();
		}

		// ReSharper disable once InconsistentNaming
		public static string EncodeQuotedPrintable(this string value)
		{
			if (String.IsNullOrEmpty(value))
				return value;

			var str = new StringBuilder();

			byte[] bytes = Encoding.UTF8.GetBytes(value);
			foreach (byte b in bytes)
			{
				if (b == 0x09 || (b >= 32 && b <= 60) || (b >= 62 && b <= 126))
					str.Append(Convert.ToChar(b));
				else
				{
					str.Append('=');
					str.Append(b.ToString("X2"));
				}
			}

			char lastChar = str[str.Length - 1];
			if (char.IsWhiteSpace(lastChar))
			{
				str.Remove(str.Length - 1, 1);
				str.Append('=');
				str.Append(((int)lastChar).ToString("X2"));
			}

			return str.ToString();
		}

        /// <summary>
        /// Each run of consecutive "=XX" triples is decoded as one byte sequence, so "=C3=A9"
        /// becomes a single 'é'. A run containing non-hex letters fails to parse and stays
        /// unchanged. Afterwards every "?=", soft line break and remaining CRLF is removed.
        /// </summary>
        public static string DecodeQuotedPrintable(this string input, string charSet = null)
        {
            Encoding encode;
            try
            {
                encode = Encoding.GetEncoding(charSet);
            }
            catch
            {
                // A null or unknown charSet makes GetEncoding throw, and the decoder falls back to
                // UTF-8.
                encode = new UTF8Encoding();
            }
            var regex = new Regex("(\\=[0-9A-Z]{2}){1,}", RegexOptions.Multiline);
            var matches = regex.Matches(input);

            foreach (Match match in matches)
            {
                try
                {
                    var bytes = new byte[match.Groups[0].Value.Length / 3];
                    for (int i = 0; i < match.Groups[0].Value.Length / 3; i++)
                        bytes[i] = byte.Parse(match.Groups[0].Value.Substring(i * 3 + 1, 2), NumberStyles.AllowHexSpecifier);
                    char[] chars = encode.GetChars(bytes);
                    input = input.Replace(match.Groups[0].Value, new string(chars));
                }
                catch
                { }
            }
            return input.Replace("?=", String.Empty).Replace("=\r\n", String.Empty).Replace("\r\n", String.Empty);
        }
	}
}
