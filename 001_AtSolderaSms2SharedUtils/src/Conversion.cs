/*
 * Static helpers for hex and integer text, argument joining, MAC parsing and BCD decoding.
 */
using System;
using System.Linq;

namespace At.Soldera.Sms2.Shared.Utils
{
    public class Conversion
    {
        public static int Hex2Int(string hexStr)
        {
            // 0 if null or empty
            if (!String.IsNullOrEmpty(hexStr))
            {
                // HexNumber accepts no 0x prefix. "FF" gives 255 and "FFFFFFFF" gives -1, which
                // matches the eight-digit output of Int2Hex.
                return Int32.Parse(hexStr, System.Globalization.NumberStyles.HexNumber);
            }

            return 0;

        }

        public static string Int2Hex(int code)
        {
            return code.ToString("X8");
        }

        public static string ToString(object[] args, char sep)
        {
            if (args != null && args.Count() > 0)
            {
                // The items are joined by sep: {1, null, "a"} with ',' gives "1,null,a".
                return string.Join(sep.ToString(), args.Select(arg => (arg == null) ? "null" : arg.ToString()));
            }

            return string.Empty;
        }

        public static byte[] MacToByteArray(string mac, char specialDelimiter = '.')
        {
            // Tries ':', then '-', then specialDelimiter. Fewer than three parts yields an empty
            // array, while "00:1A:2B:3C:4D:5E" yields six bytes.
            var strArray = mac.Split(':');

            if (strArray.Length <= 2)
            {
                strArray = mac.Split('-');
            }

            if (strArray.Length <= 2)
            {
                strArray = mac.Split(specialDelimiter);
            }

            if (strArray.Length <= 2)
            {
                return new byte[] { };
            }

            var result = new byte[strArray.Length];

            for (var i = 0; i < result.Length; ++i)
            {
                result[i] = Convert.ToByte(strArray[i], 16);
            }

            return result;
        }

        public static int BcdToDecimal(byte bcdByte)
        {
            // The high nibble gives the tens and the low nibble the units: 0x45 becomes 4*10+5 =
            // 45.
            var hi = bcdByte >> 4;
            var lo = bcdByte & 0x0F;

            return hi * 10 + lo;
        }
    }
}
