/*
 * Serializes objects to XML with XmlSerializer as bytes, strings, files or streams and reads them
 * back, optionally through a compression stream. Writing uses the compile-time type T. Reading
 * takes its type from T, from the caller, or from XmlHelpers.GetContractType, and gets its
 * serializer from GetSerializer. GetSerializer caches one serializer per type and known-types
 * array and adds only the known types that XmlSerializer accepts. Uncompressed strings use the
 * default MakeBytes and MakeString conversion, compressed ones use BinEncoding, and the
 * From...(string) methods pick the same conversion from the compression value. ToXml(object,
 * Stream) uses the runtime type without compression, while FromXml(Stream, Type) builds its own
 * uncached serializer.
 */
using System.Linq;
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using At.Soldera.Sms2.Shared.Utils.Extensions.Sys;

namespace At.Soldera.Sms2.Shared.Utils.Extensions.Serialization
{
    public static class XmlExtensions
    {
        private static readonly Encoding BinEncoding = Encoding.GetEncoding(1252);
        /// <summary>
        /// Caches CanSerialize results per candidate known type, so a type is usually probed with a
        /// throwaway XmlSerializer only once rather than for every new serializer.
        /// </summary>
        private static readonly System.Collections.Concurrent.ConcurrentDictionary<Type, bool> XmlSerializable = new System.Collections.Concurrent.ConcurrentDictionary<Type, bool>();
        /// <summary>A serializer with extra types builds an assembly each time, so one is kept per type and known types.</summary>
        private static readonly System.Collections.Concurrent.ConcurrentDictionary<Tuple<Type, Type[]>, XmlSerializer> Serializers = new System.Collections.Concurrent.ConcurrentDictionary<Tuple<Type, Type[]>, XmlSerializer>();

        public static byte[] ToXml<T>(this T instance, CompressionType compression = CompressionType.None)
        {
            return instance.SerializeInternal(compression);
        }

        /// <summary>
        /// Writes the Xml presentation of this instance to the specified stream.
        /// </summary>
        /// <param name="instance">Instance to serialize.</param>
        /// <param name="stream">Stream to serialize the instance to.</param>
        public static void ToXml(this object instance, Stream stream)
        {
            if (instance == null)
                throw new ArgumentNullException("instance");
            if (stream == null)
                throw new ArgumentNullException("stream");
            // Uses the runtime type, so a subclass is serialized as itself, with the cached
            // serializer and its known types.
            Type type = instance.GetType();
            XmlSerializer s = type.GetSerializer();
            s.Serialize(stream, instance);
        }

        public static string ToXmlString<T>(this T instance, CompressionType compression = CompressionType.None)
        {
            // Uncompressed XML is text and is decoded with MakeString's default, while compressed
            // bytes are mapped with BinEncoding. FromXml(string) and FromXml<T>(string) choose the
            // same way, so the compression value must match.
            if (compression == CompressionType.None)
                return instance.ToXml(compression).MakeString();
            return instance.ToXml(compression).MakeString(BinEncoding);
        }

        public static void ToXmlFile<T>(this T instance, string fileName, CompressionType compression = CompressionType.None)
        {
            instance.SerializeInternal(fileName, compression);
        }
        /// <summary>
        /// Converts the Xml presentation of the specified stream to its instance.
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="targetType">Target type for deserialization.</param>
        public static object FromXml(this Stream stream, Type targetType)
        {

            if (stream == null)
                throw new ArgumentNullException("stream");
            if (targetType == null)
                throw new ArgumentNullException("targetType");
            // A fresh serializer is built on each call with no known types, so only the target
            // type's own mappings apply here.
            XmlSerializer xmlSerializer = new XmlSerializer(targetType);
            return xmlSerializer.Deserialize(stream);
        }

        public static object FromXml(this byte[] data, CompressionType compression = CompressionType.None)
        {
            // GetContractType works out the type from the data, using the same compression value,
            // and the data is then deserialized a second time as that type.
            var contract = XmlHelpers.GetContractType(data, compression);
            return contract.DeserializeInternal(data, compression);
        }

        public static object FromXml(this string data, CompressionType compression = CompressionType.None)
        {
            if (compression == CompressionType.None)
                return data.MakeBytes().FromXml(compression);
            return data.MakeBytes(BinEncoding).FromXml(compression);
        }

        public static object FromXmlFile(this string fileName, CompressionType compression = CompressionType.None)
        {
            var contract = XmlHelpers.GetContractType(fileName, compression);
            return contract.DeserializeInternal(fileName, compression);
        }

        /// <summary>
        /// Converts the Xml presentation of the specified stream to its instance.
        /// </summary>
        public static T FromXml<T>(this byte[] data, CompressionType compression = CompressionType.None)
        {
            // The cast throws InvalidCastException if the deserialized object is not a T.
            return (T)typeof(T).DeserializeInternal(data, compression);
        }

        /// <summary>
        /// Converts the Xml presentation of the specified stream to its instance.
        /// </summary>
        public static T FromXml<T>(this string data, CompressionType compression = CompressionType.None)
        {
            if (compression == CompressionType.None)
                return data.MakeBytes().FromXml<T>(compression);
            return data.MakeBytes(BinEncoding).FromXml<T>(compression);
        }

        /// <summary>
        /// Converts the Xml presentation of the specified stream to its instance.
        /// </summary>
        public static T FromXmlFile<T>(this string fileName, CompressionType compression = CompressionType.None)
        {
            return (T)typeof(T).DeserializeInternal(fileName, compression);
        }

        static byte[] SerializeInternal<T>(this T instance, CompressionType compression)
        {
            using (var stream = new MemoryStream())
            {
                instance.SerializeInternal(stream, compression);
                return stream.ToArray();
            }
        }

        static void SerializeInternal<T>(this T instance, string fileName, CompressionType compression)
        {
            using (var file = new FileStream(fileName, fileName.GetFileMode(), FileAccess.Write, FileShare.Write))
            {
                instance.SerializeInternal(file, compression);
                file.Close();
            }
        }

        /// <summary>
        /// Serializes with typeof(T), not the runtime type, so a subclass instance needs its type
        /// among the known types. With compression, the writer is disposed before the compression
        /// stream, so the writer's buffered XML reaches the compressor before it finishes.
        /// </summary>
        static void SerializeInternal<T>(this T instance, Stream stream, CompressionType compression)
        {
            switch (compression)
            {
                case CompressionType.None:
                    {
                        // The XmlWriter settings come from XmlHelpers, so byte and file output
                        // follow them, unlike ToXml(object, Stream), which serializes to the
                        // stream directly.
                        using (var writer = XmlWriter.Create(stream, XmlHelpers.WriterSettings))
                        {
                            typeof(T).GetSerializer().Serialize(writer, instance);
                        }
                        return;
                    }
                default:
                    using (var compressionStream = stream.CreateCompressionStream(compression))
                    using (var writer = XmlWriter.Create(compressionStream, XmlHelpers.WriterSettings))
                    {
                        typeof(T).GetSerializer().Serialize(writer, instance);
                    }
                    break;
            }
        }

        static object DeserializeInternal(this Type type, byte[] data, CompressionType compression)
        {
            using (var stream = new MemoryStream(data))
            {
                return type.DeserializeCompressedInternal(stream, compression);
            }
        }

        static object DeserializeInternal(this Type type, string fileName, CompressionType compression)
        {
            using (var file = File.OpenRead(fileName))
            {
                return type.DeserializeCompressedInternal(file, compression);
            }
        }

        static object DeserializeCompressedInternal(this Type type, Stream stream, CompressionType compression)
        {
            switch (compression)
            {
                case CompressionType.None:
                    // The type argument, not the data, picks the serializer, and the compression
                    // value must match what was written.
                    return type.GetSerializer().Deserialize(stream);

                default:
                    using (var decompressionStream = stream.CreateDecompressionStream(compression))
                    {
                        return type.GetSerializer().Deserialize(decompressionStream);
                    }
            }
        }


        static XmlSerializer GetSerializer(this Type type)
        {
            // Tuple equality compares the Type[] by reference, so a cache hit needs the same
            // KnownTypes array instance. The type itself and any types CanSerialize rejects are
            // left out, and a null KnownTypes means no extra types. Under concurrent calls the
            // factory may run more than once, but only one serializer is kept.
            return Serializers.GetOrAdd(Tuple.Create(type, SerializationConfig.KnownTypes), key => new XmlSerializer(type, (key.Item2 ?? Type.EmptyTypes).Where(t => t != type && XmlSerializable.GetOrAdd(t, CanSerialize)).ToArray()));
        }

        /// <summary>Whether XmlSerializer takes the type; some registered contracts it can't.</summary>
        static bool CanSerialize(Type type)
        {
            // A type whose constructor throws InvalidOperationException is treated as unusable.
            // Any other exception still propagates to the caller.
            try
            {
                new XmlSerializer(type);
                return true;
            }
            catch (InvalidOperationException)
            {
                return false;
            }
        }
    }
}
