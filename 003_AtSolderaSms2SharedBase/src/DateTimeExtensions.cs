/*
 * Converts DateTime values between UTC and this machine's local time according to their Kind. The
 * nullable overloads pass null through and otherwise call the plain ones. Trim cuts a time down to
 * a whole multiple of a tick interval.
 */
using System;

namespace At.Soldera.Sms2.Shared.Base
{
    public static class DateTimeExtensions
    {
        public static DateTime MakeUtc(this DateTime target)
        {
            switch (target.Kind)
            {
                case DateTimeKind.Local:
                    return target.ToUniversalTime();

                case DateTimeKind.Unspecified:
                    // ToLocalTime treats an Unspecified value as UTC, and converting back gives a
                    // Utc-kind result from the same clock reading.
                    return target.ToLocalTime().ToUniversalTime();

                case DateTimeKind.Utc:
                default:
                    return target;
            }
        }

        public static DateTime? MakeUtc(this DateTime? target)
        {
            if (target.HasValue)
            {
                return target.Value.MakeUtc();
            }

            return null;
        }

        public static DateTime MakeLocal(this DateTime target)
        {
            switch (target.Kind)
            {
                case DateTimeKind.Local:
                    return target;

                default:
                    // Covers both Utc and Unspecified; ToLocalTime reads either one as UTC.
                    return target.ToLocalTime();
            }
        }

        public static DateTime? MakeLocal(this DateTime? target)
        {
            if (target.HasValue)
            {
                return target.Value.MakeLocal();
            }

            return null;
        }

        public static DateTime Trim(this DateTime date, long roundTicks)
        {
            // Keeps Kind and drops the remainder. For example, with roundTicks =
            // TimeSpan.TicksPerSecond (10,000,000), 12,345,678,901 ticks become 12,340,000,000. A
            // roundTicks of zero throws DivideByZeroException.
            return new DateTime(date.Ticks - (date.Ticks % roundTicks), date.Kind);
        }
    }
}
