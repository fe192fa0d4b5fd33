/*
 * Serializes objects to JSON with ServiceStack.Text's JsonSerializer and to JSV with its
 * TypeSerializer, as byte arrays, strings or files, optionally through a compression stream.
 * Public methods open a MemoryStream or FileStream and hand it to a private stream routine. That
 * routine uses the stream directly for CompressionType.None, or wraps it with
 * CreateCompressionStream or CreateDecompressionStream otherwise. Readers take the target type
 * either as an argument or as the generic T and cast the object result. String forms map the byte
 * buffer through BinEncoding in both directions, so they pair with each other and need the same
 * compression value on both sides.
 */
using System;
using System.IO;
using System.Text;
using ServiceStack.Text;
using At.Soldera.Sms2.Shared.Utils.Extensions.Sys;

namespace At.Soldera.Sms2.Shared.Utils.Extensions.Serialization
{
    public static class StackJsonExtensions
    {
        /// <summary>
        /// All string overloads here convert with this encoding, so a string from a To...String
        /// method is turned back into bytes the same way by the From...(string) overloads.
        /// </summary>
        private static readonly Encoding BinEncoding = Encoding.GetEncoding(1252);

        #region  json

        public static byte[] ToStackJson<T>(this T instance, CompressionType compression = CompressionType.None)
        {
            return instance.ToJsonInternal(compression);
        }

        /// <summary>
        /// The text is the byte buffer mapped through BinEncoding. With compression it is
        /// compressed data, not readable JSON.
        /// </summary>
        public static string ToStackJsonString<T>(this T instance, CompressionType compression = CompressionType.None)
        {
            return instance.ToJsonInternal(compression).MakeString(BinEncoding);
        }

        /// <summary>
        /// The file mode comes from GetFileMode. The using disposes the file only after the
        /// serializer and any compression wrapper have finished writing.
        /// </summary>
        public static void ToStackJsonFile<T>(this T instance, string fileName, CompressionType compression = CompressionType.None)
        {
            using (var file = new FileStream(fileName, fileName.GetFileMode(), FileAccess.Write, FileShare.Write))
            {
                instance.ToJsonInternal(file, compression);
            }
        }
        public static object FromStackJson(this byte[] data, Type targetType, CompressionType compression = CompressionType.None)
        {
            return data.FromJsonInternal(targetType, compression);
        }

        /// <summary>
        /// A null string returns null before any conversion. An empty string still goes through
        /// MakeBytes and reaches the parser.
        /// </summary>
        public static object FromStackJson(this string data, Type targetType, CompressionType compression = CompressionType.None)
        {
            if (data == null) return null;
            return data.MakeBytes(BinEncoding).FromJsonInternal(targetType, compression);
        }

        public static object FromStackJsonFile(this string fileName, Type targetType, CompressionType compression = CompressionType.None)
        {
            using (var file = File.OpenRead(fileName))
            {
                return file.FromJsonInternal(targetType, compression);
            }
        }

        /// <summary>
        /// A null buffer makes FromJsonInternal return null. Casting that null gives null for a
        /// reference-type T and throws NullReferenceException for a value-type T.
        /// </summary>
        public static T FromStackJson<T>(this byte[] data, CompressionType compression = CompressionType.None)
        {
            return (T)data.FromJsonInternal(typeof(T), compression);
        }

        /// <summary>
        /// Unlike the byte-array overload, a null string returns default(T), so a value type gets
        /// its zero value instead of a failed cast.
        /// </summary>
        public static T FromStackJson<T>(this string data, CompressionType compression = CompressionType.None)
        {
            if (data == null) return default(T);
            return (T)data.MakeBytes(BinEncoding).FromJsonInternal(typeof(T), compression);
        }

        public static T FromStackJsonFile<T>(this string fileName, CompressionType compression = CompressionType.None)
        {
            using (var file = File.OpenRead(fileName))
            {
                return (T)file.FromJsonInternal(typeof(T), compression);
            }
        }

        #endregion

        #region   jsv

        /// <summary>
        /// JSV is ServiceStack's own text format, so this output is read back with the FromJsv
        /// methods, not with FromStackJson.
        /// </summary>
        public static byte[] ToJsv<T>(this T instance, CompressionType compression = CompressionType.None)
        {
            return instance.ToJsvInternal(compression);
        }

        public static string ToJsvString<T>(this T instance, CompressionType compression = CompressionType.None)
        {
            return instance.ToJsvInternal(compression).MakeString(BinEncoding);
        }

        public static void ToJsvFile<T>(this T instance, string fileName, CompressionType compression = CompressionType.None)
        {
            using (var file = new FileStream(fileName, fileName.GetFileMode(), FileAccess.Write, FileShare.Write))
            {
                instance.ToJsvInternal(file, compression);
            }
        }

        public static object FromJsv(this byte[] data, Type targetType, CompressionType compression = CompressionType.None)
        {
            return data.FromJsvInternal(targetType, compression);
        }

        public static object FromJsv(this string data, Type targetType, CompressionType compression = CompressionType.None)
        {
            return data.MakeBytes(BinEncoding).FromJsvInternal(targetType, compression);
        }

        public static object FromJsvFile(this string fileName, Type targetType, CompressionType compression = CompressionType.None)
        {
            using (var file = File.OpenRead(fileName))
            {
                return file.FromJsvInternal(targetType, compression);
            }
        }

        /// <summary>
        /// FromJsvInternal returns null for a null buffer, and the cast then gives null or, for a
        /// value-type T, throws NullReferenceException.
        /// </summary>
        public static T FromJsv<T>(this byte[] data, CompressionType compression = CompressionType.None)
        {
            return (T)data.FromJsvInternal(typeof(T), compression);
        }

        public static T FromJsv<T>(this string data, CompressionType compression = CompressionType.None)
        {
            return (T)data.MakeBytes(BinEncoding).FromJsvInternal(typeof(T), compression);
        }

        public static T FromJsvFile<T>(this string fileName, CompressionType compression = CompressionType.None)
        {
            using (var file = File.OpenRead(fileName))
            {
                return (T)file.FromJsvInternal(typeof(T), compression);
            }
        }

        #endregion

        #region internals

        /// <summary>
        /// The stream overload disposes any compression wrapper before ToArray copies the
        /// MemoryStream, so everything written during that disposal is included. ToArray works even
        /// if the MemoryStream was closed.
        /// </summary>
        static byte[] ToJsonInternal<T>(this T instance, CompressionType compression)
        {
            using (var stream = new MemoryStream())
            {
                instance.ToJsonInternal(stream, compression);

                return stream.ToArray();
            }
        }

        /// <summary>
        /// None serializes straight into the caller's stream. Other values wrap the stream and
        /// dispose the wrapper once the JSON has been written.
        /// </summary>
        static void ToJsonInternal<T>(this T instance, Stream stream, CompressionType compression)
        {
            switch (compression)
            {
                case CompressionType.None:
                    JsonSerializer.SerializeToStream(instance, stream);
                    return;

                default:
                    using (var compressionStream = stream.CreateCompressionStream(compression))
                    {
                        JsonSerializer.SerializeToStream(instance, compressionStream);
                    }
                    break;
            }
        }
        static byte[] ToJsvInternal<T>(this T instance, CompressionType compression)
        {
            using (var stream = new MemoryStream())
            {
                instance.ToJsvInternal(stream, compression);

                return stream.ToArray();
            }
        }

        /// <summary>
        /// Mirrors ToJsonInternal with TypeSerializer, so JSON and JSV output differ in text format
        /// but not in how compression is handled.
        /// </summary>
        static void ToJsvInternal<T>(this T instance, Stream stream, CompressionType compression)
        {
            switch (compression)
            {
                case CompressionType.None:
                    TypeSerializer.SerializeToStream(instance, stream);
                    return;

                default:
                    using (var compressionStream = stream.CreateCompressionStream(compression))
                    {
                        TypeSerializer.SerializeToStream(instance, compressionStream);
                    }
                    break;
            }
        }


        /// <summary>
        /// Returns null for a null buffer, so the byte-array front ends accept missing data. An
        /// empty buffer still reaches the parser.
        /// </summary>
        static object FromJsonInternal(this byte[] data, Type targetType, CompressionType compression)
        {
            if (data == null) return null;
            using (var stream = new MemoryStream(data))
            {
                return stream.FromJsonInternal(targetType, compression);
            }
        }

        /// <summary>
        /// The decompressing wrapper is disposed only after DeserializeFromStream returns, so the
        /// value is fully read first. The compression value must match the one the writer used.
        /// </summary>
        static object FromJsonInternal(this Stream stream, Type targetType, CompressionType compression)
        {
            switch (compression)
            {
                case CompressionType.None:
                    return JsonSerializer.DeserializeFromStream(targetType, stream);

                default:
                    using (var decompressionStream = stream.CreateDecompressionStream(compression))
                    {
                        return JsonSerializer.DeserializeFromStream(targetType, decompressionStream);
                    }
            }
        }

        static object FromJsvInternal(this byte[] data, Type targetType, CompressionType compression)
        {
            if (data == null) return null;
            using (var stream = new MemoryStream(data))
            {
                return stream.FromJsvInternal(targetType, compression);
            }
        }

        /// <summary>
        /// Same as FromJsonInternal but parses JSV, so data written by ToStackJson should not be
        /// read here.
        /// </summary>
        static object FromJsvInternal(this Stream stream, Type targetType, CompressionType compression)
        {
            switch (compression)
            {
                case CompressionType.None:
                    return TypeSerializer.DeserializeFromStream(targetType, stream);

                default:
                    using (var decompressionStream = stream.CreateDecompressionStream(compression))
                    {
                        return TypeSerializer.DeserializeFromStream(targetType, decompressionStream);
                    }
            }
        }

        #endregion
    }
}
