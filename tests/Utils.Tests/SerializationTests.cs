/*
 * Round-trips a sample Camera through every serialization extension: binary, data contract, XML,
 * plain, length-prefixed and typed protobuf, two JSON flavors and JSV, to strings, byte arrays and
 * files, with and without compression. It then checks that configuration lets subclasses and known
 * types survive, and that unordered contract members are kept. Startup's static constructor boots
 * indexing and configures serialization once. Each test class calls Ensure only to trigger that
 * constructor first, because tests may run in any order. Same compares only Name and Port, so a
 * subclass also passes.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using At.Soldera.Sms2.Shared.Utils.Extensions;
using At.Soldera.Sms2.Shared.Utils.Extensions.Serialization;
using At.Soldera.Sms2.Shared.Utils.Flow;
using At.Soldera.Sms2.Shared.Utils.LuceneEx;
using ProtoBuf;
using Xunit;

namespace Utils.Tests
{
    /// <summary>
    /// Member numbers are the same for the data contract and protobuf attributes.
    /// </summary>
    [Serializable, DataContract, ProtoContract]
    public class Camera
    {
        [DataMember(Order = 1), ProtoMember(1)] public string Name { get; set; }
        [DataMember(Order = 2), ProtoMember(2)] public int Port { get; set; }
    }

    [Serializable, DataContract, ProtoContract]
    public class DomeCamera : Camera
    {
        /// <summary>
        /// Field 3 exists only on the subclass. Reading it back through Camera requires the subtype
        /// registration that Configure performs.
        /// </summary>
        [DataMember(Order = 3), ProtoMember(3)] public int Zoom { get; set; }
    }

    /// <summary>A contract whose unordered member must not take a number an ordered one has.</summary>
    [DataContract]
    public class Badge
    {
        [DataMember(Order = 1)] public string Holder { get; set; }
        /// <summary>
        /// Has no Order, yet the round trip must keep it alongside the members numbered 1 and 2.
        /// </summary>
        [DataMember] public string Note { get; set; }
        [DataMember(Order = 2)] public int Level { get; set; }
    }

    [Serializable]
    public class Hook
    {
        /// <summary>
        /// The test expects a binary round trip of an object holding this delegate to throw
        /// SerializationException.
        /// </summary>
        public Action Run;
    }

    [DataContract]
    public class Site
    {
        /// <summary>
        /// The list is typed as Camera but holds a DomeCamera, so XML reading depends on the
        /// subtype being registered.
        /// </summary>
        [DataMember(Order = 1)] public System.Collections.Generic.List<Camera> Cameras { get; set; }
    }

    /// <summary>Configures serialization once, before any test serializes, as a program does at its start.</summary>
    public static class Startup
    {
        static Startup()
        {
            IndexingBootStrapper.Boot();
            // Configuration scans the test assembly for its contract types.
            SerializationConfig.Configure(true, typeof(Startup).Assembly);
        }

        /// <summary>
        /// Empty on purpose, because calling it is enough to run the static constructor exactly
        /// once.
        /// </summary>
        public static void Ensure()
        {
        }
    }

    public class SerializationTests
    {
        public SerializationTests()
        {
            Startup.Ensure();
        }

        /// <summary>
        /// The non-ASCII character checks that text formats keep their encoding.
        /// </summary>
        static readonly Camera Gate = new Camera { Name = "Gate Ä", Port = 80 };

        static void Same(Camera expected, object actual)
        {
            var camera = Assert.IsAssignableFrom<Camera>(actual);
            Assert.Equal(expected.Name, camera.Name);
            Assert.Equal(expected.Port, camera.Port);
        }

        [Fact]
        public void EveryFormatReadsBack()
        {
            var compression = CompressionType.None;
            Same(Gate, Gate.ToBin(compression).FromBin<Camera>(compression));
            Same(Gate, Gate.ToBinString(compression).FromBin(compression));
            Assert.Throws<SerializationException>(() => new Hook { Run = Console.WriteLine }.ToBin().FromBin<Hook>());
            // Both the stored exception's message and the list value survive the binary round
            // trip.
            var result = new ListResult<string>(new[] { "a" }, 1, 0.5) { Errors = { new InvalidOperationException("x") } }.ToBin().FromBin<ListResult<string>>();
            Assert.Equal("x/a", result.Errors[0].Message + "/" + result.Value[0]);
            Same(Gate, Gate.ToDataContract(compression).FromDataContract<Camera>(compression));
            Same(Gate, Gate.ToDataContractString(compression).FromDataContractString<Camera>(compression));
            Same(Gate, Gate.ToXml(compression).FromXml<Camera>(compression));
            Same(Gate, Gate.ToXmlString(compression).FromXml<Camera>(compression));
            Same(Gate, Gate.ToProto(compression).FromProto<Camera>(compression));
            Same(Gate, Gate.ToProtoString(compression).FromProto<Camera>(compression));
            Same(Gate, Gate.ToPrefixedProto(compression).FromPrefixedProto<Camera>(compression));
            // The typed forms carry the type inside the payload, so reading needs no type
            // argument.
            Same(Gate, Gate.ToTypedProto(compression).FromTypedProto(compression));
            Same(Gate, Gate.ToTypedProtoString(compression).FromTypedProto(compression));
            Same(Gate, Gate.ToNetJson(compression).FromNetJson<Camera>(compression));
            Same(Gate, Gate.ToNetJsonString(compression).FromNetJson(typeof(Camera), compression));
            Same(Gate, Gate.ToTypedNetJson(compression).FromTypedNetJson(compression));
            Same(Gate, Gate.ToStackJson(compression).FromStackJson<Camera>(compression));
            Same(Gate, Gate.ToJsvString(compression).FromJsv(typeof(Camera), compression));

            // One temp file is reused, and the XML write replaces the protobuf content.
            var file = Path.GetTempFileName();
            Gate.ToProtoFile(file, compression);
            Same(Gate, file.FromProtoFile<Camera>(compression));
            Gate.ToXmlFile(file, compression);
            Same(Gate, file.FromXmlFile<Camera>(compression));
            File.Delete(file);

            Same(Gate, Gate.ToBin(CompressionType.GZip).FromBin<Camera>(CompressionType.GZip));
            Same(Gate, Gate.ToBin(CompressionType.Deflate).FromBin<Camera>(CompressionType.Deflate));
            // Text in several scripts survives GZip compression and decompression.
            Assert.Equal("Tür Ωμέγα Дверь", "Tür Ωμέγα Дверь".Compress(CompressionType.GZip).Decompress(CompressionType.GZip));
        }

        [Fact]
        public void ProtoSerializerUsesLengthPrefixes()
        {
            var serializer = new ProtoSerializer<Camera>();
            var stream = new MemoryStream();
            // Two messages go into one stream. Their length prefixes let each ReadFrom stop at its
            // own message boundary once the position is rewound to 0.
            serializer.WriteTo(Gate, stream);
            serializer.WriteTo(new Camera { Name = "Yard" }, stream);
            stream.Position = 0;
            Same(Gate, serializer.ReadFrom(stream));
            Assert.Equal("Yard", serializer.ReadFrom(stream).Name);
        }

        [Fact]
        public void ConfigureRegistersSubclassesAndKnownTypes()
        {
            Camera dome = new DomeCamera { Name = "Dome", Port = 1, Zoom = 4 };
            // Read through the base type, the object comes back as a DomeCamera with its Zoom
            // intact in protobuf, data contract and XML.
            Assert.Equal(4, ((DomeCamera)dome.ToProto().FromProto<Camera>()).Zoom);
            Assert.Equal(4, ((DomeCamera)dome.ToDataContract().FromDataContract<Camera>()).Zoom);
            var site = new Site { Cameras = new System.Collections.Generic.List<Camera> { dome } };
            Assert.Equal(4, ((DomeCamera)site.ToXml().FromXml<Site>().Cameras[0]).Zoom);
            var badge = new Badge { Holder = "Ann", Note = "night", Level = 3 }.ToProto().FromProto<Badge>();
            Assert.Equal("Ann/night/3", badge.Holder + "/" + badge.Note + "/" + badge.Level);
        }
    }
}
