/*
 * Checks the shared data classes for what callers rely on: equality, hashing and ordering of the
 * address types and the state changes of XmlImportData. It also covers the part text of
 * SmsObjectsAsyncData, binary round trips of the fault exceptions, UserDomain's encoded fields and
 * the file descriptor attributes. The addresses behave as value types: copying with "var b = a"
 * and then changing b leaves a as it was, which every comparison here depends on.
 */
using System;
using System.Data;
using System.IO;
using System.Runtime.Serialization;
using At.Soldera.Sms2.Shared.DrawDataAccessLayer;
using At.Soldera.Sms2.Shared.Interfaces;
using At.Soldera.Sms2.Shared.Interfaces.Exceptions;
using At.Soldera.Sms2.Shared.DynamicObjects.Element;
using Xunit;

namespace Interfaces.Tests
{
    public class DataClassTests
    {
        [Fact]
        public void AddressesCompareHashAndMatchTheirObjectId()
        {
            var a = new Sms2Address { AddrSystem = 1, ObjectTypeId = 2, Customer = 3, Site = 4, Instance = 5, Item = "x", DeviceSet = 0 };
            var b = a;
            Assert.True(a == b && a.Equals((object)b) && a.GetHashCode() == b.GetHashCode());
            b.Instance = 6;
            // Instance 5 against 6 decides the order, so a sorts first; the object overload of
            // CompareTo agrees.
            Assert.True(a != b && a.CompareTo(b) < 0 && b.CompareTo((object)a) > 0);
            // The arguments follow system, object type, customer, site, instance, item. Changing
            // the site to 9 makes the match fail.
            Assert.True(a.CompareSmsObjectId(1, 2, 3, 4, 5, "x"));
            Assert.False(a.CompareSmsObjectId(1, 2, 3, 9, 5, "x"));

            var segment = new Sms2Segment { AddrSystem = 1, ObjectTypeId = 2, Customer = 3, Site = 4, Instance = 5, Item = "x", SegmentSequence = 1 };
            Assert.True(segment.CompareSmsObjectId(1, 2, 3, 4, 5, "x"));
            Assert.False(segment.CompareSmsObjectId(1, 2, 3, 9, 5, "x"));
            var next = segment;
            next.SegmentSequence = 2;
            // Segments with the same id still differ and order by SegmentSequence.
            Assert.True(segment.CompareTo(next) < 0 && segment != next);

            var old = new Sms1Address { Party = 1, Subsystem = 2, Unit = 3, Device = 4, DeviceSet = 5 };
            var same = old;
            Assert.True(old == same && old.GetHashCode() == same.GetHashCode());
            same.Device = 5;
            // With all other fields equal, Device 4 sorts before Device 5.
            Assert.True(old.CompareTo(same) < 0);
        }

        [Fact]
        public void ImportDataAndAsyncDataKeepTheirState()
        {
            var import = new XmlImportData(21, new Sms2Address(), "user", "node", "<x/>", Guid.NewGuid());
            // A new import starts as Created and not timed out. ImportStarted moves it to Running,
            // and ImportEnded with an error text marks it ended in error.
            Assert.Equal(XmlImportState.Created, import.XmlImportState);
            Assert.False(import.IsTimedOut);
            import.ImportStarted();
            Assert.Equal(XmlImportState.Running, import.XmlImportState);
            import.ImportEnded("broken");
            Assert.True(import.ImportEndedInError);

            var data = new SmsObjectsAsyncData(10);
            var table = new DataTable("objects");
            table.Columns.Add("Id");
            table.Rows.Add("a");
            table.Rows.Add("b");
            data.SetDataPart(table, 4);
            // A start of 4 with 2 rows out of 10 prints the start and the start plus the row
            // count, each over the total: 4/10 - 6/10.
            Assert.Equal("4/10 - 6/10", data.ToString());
        }

        [Fact]
        public void ExceptionsKeepTheirValuesAcrossTheBoundary()
        {
            // Copies an exception through BinaryFormatter, so the test sees only the values that
            // serialization keeps.
            T RoundTrip<T>(T error)
            {
                var stream = new MemoryStream();
                new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter().Serialize(stream, error);
                stream.Position = 0;
                return (T)new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter().Deserialize(stream);
            }

            var retry = RoundTrip(new ClientRetryLaterException("busy", new SmsObjectId(), 30));
            // The extra fields must survive the round trip, not only the message.
            Assert.Equal(30, retry.RetryInSec);
            Assert.NotNull(retry.Id);
            var connected = RoundTrip(new ClientAlreadyConnectedException("twice", new SmsObjectId(), 90));
            Assert.Equal(90, connected.ShutdownTimeout);
            Assert.NotNull(connected.Id);
        }

        [Fact]
        public void UserDomainKeepsItsFieldsEncoded()
        {
            var domain = new UserDomain { Name = "corp", Container = "OU=Users" };
            Assert.Equal("corp", domain.Name);
            Assert.Equal("OU=Users", domain.Container);
            // The stored form differs from the plain name that Name gives back.
            Assert.NotEqual("corp", domain.EncryptedName);
            Assert.True(UserDomain.Local.IsLocalDomain);
            Assert.False(domain.IsLocalDomain);
        }

        [Fact]
        public void FileDescriptorsReadTheirAttributes()
        {
            var written = new DateTime(2020, 5, 6, 7, 8, 9, DateTimeKind.Utc);
            var file = new ResponseFile
            {
                BaseDirectory = ServerDirectory.Backup,
                Path = "nightly",
                Attributes = new WcfFileAttributes(written, written, written, FileAttributes.Hidden | FileAttributes.ReadOnly),
            };
            // BaseDirectoryString gives the enum's name, and a bare path is its own Name.
            Assert.Equal("Backup", file.BaseDirectoryString);
            Assert.Equal("nightly", file.Name);
            Assert.Equal("nightly", new RequestFile { BaseDirectory = ServerDirectory.Backup, Path = "nightly" }.Name);
            Assert.True(file.IsHidden && file.IsReadOnly && !file.IsDirectory);
            Assert.Equal(written, file.LastWriteTimeUtc);
            // An unknown directory name maps to Unknown instead of throwing.
            Assert.Equal(ServerDirectory.Unknown, new RequestFile { BaseDirectoryString = "nowhere" }.BaseDirectory);

            // The attributes must survive DataContractSerializer, the serializer WCF uses for data
            // contracts by default.
            var serializer = new DataContractSerializer(typeof(WcfFileAttributes));
            var stream = new MemoryStream();
            serializer.WriteObject(stream, file.Attributes);
            stream.Position = 0;
            var back = (WcfFileAttributes)serializer.ReadObject(stream);
            Assert.Equal(file.Attributes.FileAttributes, back.FileAttributes);
            Assert.Equal(written, back.CreationTimeUtc);
        }
    }
}
