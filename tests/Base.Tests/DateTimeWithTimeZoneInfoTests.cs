/*
 * Tests DateTimeWithTimeZoneInfo, a UTC instant stored with a base offset and a summer-time flag.
 * The tests check that arithmetic keeps the flag and offset, that comparisons work against other
 * values and plain DateTimes, and that Now takes the local summer-time flag. They also fix the
 * pipe-separated transfer string, which must read the same under several cultures, check that bad
 * strings give MinValue or throw, and run XML and binary round trips.
 */
using System;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using System.Xml.Serialization;
using At.Soldera.Sms2.Shared.Base;
using Xunit;

namespace Base.Tests
{
    public class DateTimeWithTimeZoneInfoTests
    {
        /// <summary>
        /// Base offset of one hour. With the summer flag set, the original time is UTC plus two
        /// hours, so 10:00 UTC becomes 12:00.
        /// </summary>
        static readonly TimeSpan Vienna = TimeSpan.FromHours(1);
        static readonly DateTime SummerUtc = new DateTime(2020, 7, 1, 10, 0, 0, DateTimeKind.Utc);

        [Fact]
        public void KeepsItsZoneAndSummerTimeThroughArithmetic()
        {
            var summer = new DateTimeWithTimeZoneInfo(SummerUtc, Vienna, true);
            Assert.Equal(new DateTime(2020, 7, 1, 12, 0, 0), summer.ToOriginalTime());

            var later = summer.AddMinutes(1);
            Assert.True(later.Dst);
            // Adding a minute keeps the flag, so the original time moves from 12:00 to 12:01.
            Assert.Equal(new DateTime(2020, 7, 1, 12, 1, 0), later.ToOriginalTime());
            Assert.True((summer + TimeSpan.FromHours(1)).Dst);
            Assert.True((summer - TimeSpan.FromHours(1)).Dst);
            // Subtracting one hour from 12:00 original time gives 11:00, still on summer time.
            Assert.Equal(new DateTime(2020, 7, 1, 11, 0, 0), summer.Subtract(TimeSpan.FromHours(1)).ToOriginalTime());
            Assert.True(summer.AddDays(1).Dst && summer.AddTicks(1).Dst && summer.AddYears(1).Dst);
            Assert.Equal(TimeSpan.FromMinutes(1), later - summer);
            Assert.True(later > summer && summer < later && later >= summer);
            // CompareTo must return exactly 1, not just any positive number.
            Assert.Equal(1, later.CompareTo(summer));
        }

        [Fact]
        public void NowCarriesTheLocalSummerTimeFlag()
        {
            // before is read first and UtcNow last, so the instant of Now must lie between them.
            var before = DateTime.Now;
            var now = DateTimeWithTimeZoneInfo.Now;
            Assert.Equal(before.IsDaylightSavingTime(), now.Dst);
            Assert.InRange(now.ToUniversalTime(), before.ToUniversalTime(), DateTime.UtcNow);
        }

        [Fact]
        public void ComparesToADateTimeOfTheSameInstantAsEqual()
        {
            var local = new DateTime(2020, 1, 15, 8, 30, 0, DateTimeKind.Local);
            var value = new DateTimeWithTimeZoneInfo(local);
            // A DateTime of kind Local is taken as the same instant. So ==, the typed CompareTo
            // and the object CompareTo all report it as equal, and one second later compares as
            // exactly -1.
            Assert.True(value == local);
            Assert.Equal(0, value.CompareTo(local));
            Assert.Equal(0, value.CompareTo((object)local));
            Assert.Equal(-1, value.CompareTo(local.AddSeconds(1)));
        }

        [Theory]
        [InlineData("fi-FI")]
        [InlineData("th-TH")]
        [InlineData("en-US")]
        public void TransferStringReadsBackUnderAnyCulture(string culture)
        {
            var saved = Thread.CurrentThread.CurrentCulture;
            // The culture is swapped so that the transfer string is checked against other date and
            // number formats, such as the Thai Buddhist calendar under th-TH. The finally block
            // restores the thread's culture for later tests.
            Thread.CurrentThread.CurrentCulture = new CultureInfo(culture);
            try
            {
                var value = new DateTimeWithTimeZoneInfo(SummerUtc.AddTicks(1234567), Vienna, true);
                var text = value.ToTransferString();
                // The expected format is the UTC time with seven fractional digits, the base
                // offset as +0100, and S for summer time. The 1234567 added ticks become .1234567
                // seconds.
                Assert.Equal("2020-07-01T10:00:00.1234567|+0100|S", text);
                Assert.Equal(value, DateTimeWithTimeZoneInfo.FromTransferString(text));
                Assert.Equal(value, DateTimeWithTimeZoneInfo.FromTransferStringWithException(text));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = saved;
            }
        }

        [Fact]
        public void BadTransferStrings()
        {
            // FromTransferString returns MinValue for empty or malformed text. The WithException
            // variant instead throws ArgumentException, both for a date with no time and for null.
            Assert.Equal(DateTimeWithTimeZoneInfo.MinValue, DateTimeWithTimeZoneInfo.FromTransferString(""));
            Assert.Equal(DateTimeWithTimeZoneInfo.MinValue, DateTimeWithTimeZoneInfo.FromTransferString("x|y"));
            Assert.Throws<ArgumentException>(() => DateTimeWithTimeZoneInfo.FromTransferStringWithException("2020|+0100|S"));
            Assert.Throws<ArgumentException>(() => DateTimeWithTimeZoneInfo.FromTransferStringWithException(null));
        }

        [Fact]
        public void RoundTripsThroughXmlAndBinary()
        {
            // A negative offset of five hours, so that the sign of the offset also has to survive
            // both serializers.
            var value = new DateTimeWithTimeZoneInfo(SummerUtc, TimeSpan.FromHours(-5), true);

            var xml = new XmlSerializer(typeof(DateTimeWithTimeZoneInfo));
            var writer = new StringWriter();
            xml.Serialize(writer, value);
            Assert.Equal(value, (DateTimeWithTimeZoneInfo)xml.Deserialize(new StringReader(writer.ToString())));

            var binary = new BinaryFormatter();
            var stream = new MemoryStream();
            binary.Serialize(stream, value);
            stream.Position = 0;
            Assert.Equal(value, (DateTimeWithTimeZoneInfo)binary.Deserialize(stream));
        }
    }
}
