/*
 * Tests helpers of the shared base library: DateTime extensions that set the kind, convert and
 * trim, and proto helpers that set the kind to UTC and count ticks from the Unix epoch. They also
 * check that Status merges exceptions and message strings into one list and survives a
 * DataContractSerializer round trip as the derived ProgressStatus.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using At.Soldera.Sms2.Shared.Base;
using At.Soldera.Sms2.Shared.Base.Database;
using Xunit;

namespace Base.Tests
{
    public class BaseHelperTests
    {
        [Fact]
        public void DateTimeExtensionsConvertAndTrim()
        {
            var utc = new DateTime(2021, 3, 4, 5, 6, 7, 890, DateTimeKind.Utc);
            Assert.Equal(utc, utc.MakeUtc());
            Assert.Equal(utc, utc.ToLocalTime().MakeUtc());
            Assert.Equal(DateTimeKind.Local, utc.MakeLocal().Kind);
            Assert.Equal(utc, utc.MakeLocal().ToUniversalTime());
            Assert.Null(((DateTime?)null).MakeUtc());
            // Trimming to whole seconds drops the 890 ms, so 05:06:07.890 becomes 05:06:07. Only
            // the ticks are compared.
            Assert.Equal(new DateTime(2021, 3, 4, 5, 6, 7).Ticks, utc.Trim(TimeSpan.TicksPerSecond).Ticks);
            // Trim keeps the kind of its input, here Local.
            Assert.Equal(DateTimeKind.Local, utc.ToLocalTime().Trim(TimeSpan.TicksPerSecond).Kind);
        }

        [Fact]
        public void CustomProtoExtensionsFixKindAndCountUnixTicks()
        {
            var local = new DateTime(2021, 3, 4, 5, 6, 7, DateTimeKind.Local);
            // FixProto only relabels the kind as UTC. The tick count stays the same, so the clock
            // time is not shifted by the local offset.
            Assert.Equal(DateTimeKind.Utc, local.FixProto().Kind);
            Assert.Equal(local.Ticks, local.FixProto().Ticks);
            var time = new DateTime(1970, 1, 2, 0, 0, 0, DateTimeKind.Utc);
            // One day after the epoch counts as TimeSpan.TicksPerDay, 864,000,000,000 ticks, and
            // FromUnixTicks maps that count back to the same UTC instant.
            Assert.Equal(TimeSpan.TicksPerDay, time.ToUnixTicks());
            Assert.Equal(time, TimeSpan.TicksPerDay.FromUnixTicks());
        }

        [Fact]
        public void StatusMergesMessagesAndRoundTrips()
        {
            var id = Guid.NewGuid();
            Status status = new ProgressStatus(RequestState.Pong, id, Guid.Empty, 40,
                new[] { new InvalidOperationException("first") }, new[] { "first", "second" }, "third");
            // The inputs are the exception message "first", the strings "first" and "second", and
            // "third". The result lists "first" only once, so duplicates collapse and the order of
            // first appearance is kept.
            Assert.Equal(new[] { "first", "second", "third" }, status.Exceptions);

            var serializer = new DataContractSerializer(typeof(Status));
            var stream = new MemoryStream();
            serializer.WriteObject(stream, status);
            stream.Position = 0;
            // The serializer is built for the base Status, yet the test requires the object to
            // come back as a ProgressStatus with its Id and Percent.
            var back = Assert.IsType<ProgressStatus>(serializer.ReadObject(stream));
            Assert.Equal(id, back.Id);
            Assert.Equal(40, back.Percent);
            Assert.Equal(status.Exceptions, back.Exceptions);
            // A new Status has an empty Exceptions list, not null.
            Assert.Empty(new Status().Exceptions);
        }
    }
}
