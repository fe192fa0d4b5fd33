/*
 * Date helpers for values exchanged as protocol members. FixProto relabels a DateTime as UTC
 * without changing its ticks. The Unix helpers convert to and from a count of 100-nanosecond ticks
 * since 1970-01-01 UTC, so one second after the epoch is 10,000,000 and not 1.
 */
using System;

namespace At.Soldera.Sms2.Shared.Base
{
    public static class CustomProtoExtensions
    {
        public static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        public static DateTime FixProto(this DateTime value)
        {
            return new DateTime(value.Ticks, DateTimeKind.Utc);
        }

        public static DateTime? FixProto(this DateTime? value)
        {
            if (!value.HasValue)
            {
                return value;
            }

            return value.Value.FixProto();
        }

        public static long ToUnixTicks(this DateTime date)
        {
            // Subtract ignores Kind, so a Local or Unspecified date is measured as if its clock
            // reading were UTC.
            return date.Subtract(UnixEpoch).Ticks;
        }

        public static DateTime FromUnixTicks(this long ticks)
        {
            return UnixEpoch.AddTicks(ticks);
        }
    }
}
