/*
 * Serializes objects with protobuf-net into byte arrays, files, strings and streams and reads them
 * back, with most public methods opening a MemoryStream or FileStream and passing it to a private
 * stream routine. That routine writes straight through for CompressionType.None, or wraps the
 * stream with CreateCompressionStream or CreateDecompressionStream for any other value, so reader
 * and writer must use the same compression value. Three layouts exist: a bare message, a message
 * behind a base-128 length prefix, and a typed form that joins a type name, a slash and the
 * payload, so the non-generic FromTypedProto can rebuild the object without a type argument.
 * String forms map payload bytes through BinEncoding and pair only with the matching From method.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using At.Soldera.Sms2.Shared.Utils.Extensions.Sys;
using ProtoBuf;

namespace At.Soldera.Sms2.Shared.Utils.Extensions.Serialization
{
    using Serializer = ProtoBuf.Serializer;

    public static class ProtoExtensions
    {
        /// <summary>
        /// Every To...String method and every From...(string) method on the bare and prefixed
        /// layouts uses this one encoding, so a string must be turned back into bytes the same way
        /// it was made.
        /// </summary>
        private static readonly Encoding BinEncoding = Encoding.GetEncoding(1252);
        /// <summary>
        /// Sits between the type text and the payload in the typed layout. Split looks only for the
        /// first occurrence, so the payload may contain the same character, but the type text must
        /// not.
        /// </summary>
        private const string Separator = "/";

        /// <summary>
        /// Base128 writes the message length as a varint before the body, so a reader knows where
        /// one message ends on a shared stream. For example, a 300-byte body gets the two prefix
        /// bytes 0xAC 0x02, and a body under 128 bytes gets a single byte.
        /// </summary>
        private const PrefixStyle Prefix = PrefixStyle.Base128;

        #region not prefixed

        public static byte[] ToProto<T>(this T instance, CompressionType compression = CompressionType.None)
        {
            return instance.SerializeInternal(compression);
        }

        public static void ToProtoFile<T>(this T instance, string fileName, CompressionType compression = CompressionType.None)
        {
            instance.SerializeInternal(fileName, compression);
        }

        /// <summary>
        /// The string carries the protobuf bytes, compressed if requested, and is not readable
        /// text. Pass it to FromProto(string) with the same compression value.
        /// </summary>
        public static string ToProtoString<T>(this T instance, CompressionType compression = CompressionType.None)
        {
            return instance.ToProto(compression).MakeString(BinEncoding);
        }


        public static T FromProto<T>(this byte[] data, CompressionType compression = CompressionType.None)
        {
            return data.DeserializeInternal<T>(compression);
        }

        public static T FromProto<T>(this string data, CompressionType compression = CompressionType.None)
        {
            return data.MakeBytes(BinEncoding).FromProto<T>(compression);
        }

        public static T FromProtoFile<T>(this string fileName, CompressionType compression = CompressionType.None)
        {
            return fileName.DeserializeInternal<T>(compression);
        }

        #endregion

        #region prefixed

        /// <summary>
        /// With compression on, the length prefix is written through the compression stream
        /// together with the body, so the output begins with compressed data rather than the
        /// length.
        /// </summary>
        public static byte[] ToPrefixedProto<T>(this T instance, CompressionType compression = CompressionType.None)
        {
            return instance.SerializePrefixedInternal(compression);
        }

        /// <summary>
        /// Writes uncompressed data to the caller's stream and does not dispose it. Repeated calls
        /// therefore append messages one after another, and FromPrefixedProto(Stream) reads them
        /// back in the same order.
        /// </summary>
        public static void ToPrefixedProto<T>(this T instance, Stream stream)
        {
            Serializer.SerializeWithLengthPrefix(stream, instance, Prefix);
        }

        public static void ToPrefixedProtoFile<T>(this T instance, string fileName, CompressionType compression = CompressionType.None)
        {
            instance.SerializePrefixedInternal(fileName, compression);
        }

        public static string ToPrefixedProtoString<T>(this T instance, CompressionType compression = CompressionType.None)
        {
            return instance.ToPrefixedProto(compression).MakeString(BinEncoding);
        }


        public static T FromPrefixedProto<T>(this Stream stream)
        {
            return Serializer.DeserializeWithLengthPrefix<T>(stream, Prefix);
        }


        public static T FromPrefixedProto<T>(this byte[] data, CompressionType compression = CompressionType.None)
        {
            return data.DeserializePrefixedInternal<T>(compression);
        }

        public static T FromPrefixedProtoString<T>(this string data, CompressionType compression = CompressionType.None)
        {
            return data.MakeBytes(BinEncoding).FromPrefixedProto<T>(compression);
        }

        public static T FromPrefixedProto<T>(this string data, CompressionType compression = CompressionType.None)
        {
            return data.MakeBytes(BinEncoding).FromPrefixedProto<T>(compression);
        }

        public static T FromPrefixedProtoFile<T>(this string fileName, CompressionType compression = CompressionType.None)
        {
            return fileName.DeserializePrefixedInternal<T>(compression);
        }

        #endregion

        #region typed

        /// <summary>
        /// Encodes the whole typed string with MakeBytes' default conversion. Split later reverses
        /// this with MakeString's default, and then turns the payload part back into bytes with
        /// BinEncoding.
        /// </summary>
        public static byte[] ToTypedProto<T>(this T instance, CompressionType compression = CompressionType.None)
        {
            return ToTypedProtoString(instance, compression).MakeBytes();
        }

        /// <summary>
        /// Example: if the type text is X and BinEncoding maps the payload to the string p, the
        /// result is "X/p". Only the payload is compressed, so the type text before the slash stays
        /// readable.
        /// </summary>
        public static string ToTypedProtoString<T>(this T instance, CompressionType compression = CompressionType.None)
        {
            var type = typeof(T).GetShortAssemblyName();
            var proto = instance.ToProtoString(compression);

            return string.Format("{0}{1}{2}", type, Separator, proto);
        }

        public static void ToTypedProtoFile<T>(this T instance, string fileName, CompressionType compression = CompressionType.None)
        {
            var data = instance.ToTypedProto(compression);

            using (var file = new FileStream(fileName, fileName.GetFileMode(), FileAccess.Write, FileShare.Write))
            {
                file.Write(data, 0, data.Length);
                file.Close();
            }
        }

        public static object FromTypedProto(this byte[] data, CompressionType compression = CompressionType.None)
        {
            Type type = null;
            byte[] proto = null;

            // If there is no slash, or the buffer starts with one, type and proto stay null, and
            // creating the MemoryStream in DeserializeInternal then throws ArgumentNullException.
            data.Split(ref type, ref proto);

            return proto.DeserializeInternal(type, compression);
        }

        public static object FromTypedProto(this string data, CompressionType compression = CompressionType.None)
        {
            return data.MakeBytes().FromTypedProto(compression);
        }

        public static object FromTypedProtoString(this string data, CompressionType compression = CompressionType.None)
        {
            return data.MakeBytes().FromTypedProto(compression);
        }

        public static object FromTypedProtoFile(this string fileName, CompressionType compression = CompressionType.None)
        {
            return File.ReadAllBytes(fileName).FromTypedProto(compression);
        }

        /// <summary>
        /// The stored type name, not T, decides what is deserialized. The cast then throws
        /// InvalidCastException if that object is not a T.
        /// </summary>
        public static T FromTypedProto<T>(this byte[] data, CompressionType compression = CompressionType.None)
        {
            return (T)data.FromTypedProto(compression);
        }

        public static T FromTypedProto<T>(this string data, CompressionType compression = CompressionType.None)
        {
            return data.MakeBytes().FromTypedProto<T>(compression);
        }

        public static T FromTypedProtoFile<T>(this string fileName, CompressionType compression = CompressionType.None)
        {
            return File.ReadAllBytes(fileName).FromTypedProto<T>(compression);
        }

        #endregion

        #region internals

        /// <summary>
        /// The stream overload disposes any compression wrapper before ToArray runs, so whatever
        /// the wrapper writes on disposal is in the buffer. ToArray still works if the wrapper
        /// closed the MemoryStream.
        /// </summary>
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
        /// For any value other than None, the wrapper is disposed right after serializing, so the
        /// compressed output is finished before the caller reads the result.
        /// </summary>
        static void SerializeInternal<T>(this T instance, Stream stream, CompressionType compression)
        {
            switch (compression)
            {
                case CompressionType.None:
                    Serializer.Serialize(stream, instance);
                    return;

                default:
                    using (var compressionStream = stream.CreateCompressionStream(compression))
                    {
                        Serializer.Serialize(compressionStream, instance);
                    }
                    break;
            }
        }

        static byte[] SerializePrefixedInternal<T>(this T instance, CompressionType compression)
        {
            using (var stream = new MemoryStream())
            {
                instance.SerializePrefixedInternal(stream, compression);
                return stream.ToArray();
            }
        }

        static void SerializePrefixedInternal<T>(this T instance, string fileName, CompressionType compression)
        {
            using (var file = new FileStream(fileName, fileName.GetFileMode(), FileAccess.Write, FileShare.Write))
            {
                instance.SerializePrefixedInternal(file, compression);
                file.Close();
            }
        }

        static void SerializePrefixedInternal<T>(this T instance, Stream stream, CompressionType compression)
        {
            switch (compression)
            {
                case CompressionType.None:
                    Serializer.SerializeWithLengthPrefix(stream, instance, Prefix);
                    return;

                default:
                    using (var compressionStream = stream.CreateCompressionStream(compression))
                    {
                        Serializer.SerializeWithLengthPrefix(compressionStream, instance, Prefix);
                    }
                    break;
            }
        }

        static T DeserializeInternal<T>(this byte[] data, CompressionType compression)
        {
            using (var stream = new MemoryStream(data))
            {
                return stream.DeserializeInternal<T>(compression);
            }
        }

        static T DeserializeInternal<T>(this string fileName, CompressionType compression)
        {
            using (var file = File.OpenRead(fileName))
            {
                return file.DeserializeInternal<T>(compression);
            }
        }

        /// <summary>
        /// Deserialize reads to the end of the given stream, so the stream should hold just one
        /// bare message written with the same compression value.
        /// </summary>
        static T DeserializeInternal<T>(this Stream stream, CompressionType compression)
        {
            switch (compression)
            {
                case CompressionType.None:
                    return Serializer.Deserialize<T>(stream);

                default:
                    using (var decompressionStream = stream.CreateDecompressionStream(compression))
                    {
                        return Serializer.Deserialize<T>(decompressionStream);
                    }
            }
        }

        static T DeserializePrefixedInternal<T>(this byte[] data, CompressionType compression)
        {
            using (var stream = new MemoryStream(data))
            {
                return stream.DeserializePrefixedInternal<T>(compression);
            }
        }

        static T DeserializePrefixedInternal<T>(this string fileName, CompressionType compression)
        {
            using (var file = File.OpenRead(fileName))
            {
                return file.DeserializePrefixedInternal<T>(compression);
            }
        }

        /// <summary>
        /// With compression, the length prefix is read from the decompressed data, matching
        /// SerializePrefixedInternal, which compressed the prefix and the body together.
        /// </summary>
        static T DeserializePrefixedInternal<T>(this Stream stream, CompressionType compression)
        {
            switch (compression)
            {
                case CompressionType.None:
                    return Serializer.DeserializeWithLengthPrefix<T>(stream, Prefix);

                default:
                    using (var decompressionStream = stream.CreateDecompressionStream(compression))
                    {
                        return Serializer.DeserializeWithLengthPrefix<T>(decompressionStream, Prefix);
                    }
            }
        }

        static object DeserializeInternal(this byte[] data, Type type, CompressionType compression)
        {
            using (var stream = new MemoryStream(data))
            {
                return stream.DeserializeInternal(type, compression);
            }
        }

        static object DeserializeInternal(this Stream stream, Type type, CompressionType compression)
        {
            switch (compression)
            {
                case CompressionType.None:
                    return Serializer.NonGeneric.Deserialize(type, stream);

                default:
                    using (var decompressionStream = stream.CreateDecompressionStream(compression))
                    {
                        return Serializer.NonGeneric.Deserialize(type, decompressionStream);
                    }
            }
        }

        /// <summary>
        /// Decodes the whole buffer with MakeString's default and finds the first separator with a
        /// culture-independent search. The text before it becomes the type name; the text after it
        /// is re-encoded with BinEncoding, the encoding ToProtoString used to build the payload
        /// string.
        /// </summary>
        static void Split(this byte[] data, ref Type type, ref byte[] proto)
        {
            var str = data.MakeString();
            var indexOf = str.IndexOf(Separator, StringComparison.InvariantCulture);

            if (indexOf > 0)
            {
                // Type.GetType returns null when the name cannot be resolved, and that null type
                // is then passed on to the deserializer.
                type = Type.GetType(str.Substring(0, indexOf));
                proto = BinEncoding.GetBytes(str.Substring(indexOf + Separator.Length));
            }
        }

        #endregion
    }
}
