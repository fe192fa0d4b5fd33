using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using At.Soldera.Sms2.Shared.Utils.Extensions.Sys;

namespace At.Soldera.Sms2.Shared.Utils.Extensions.Serialization
{
    /// <summary>
    /// BinaryFormatter based Extension Methods
    /// </summary>
    public static class BinFormatterExtensions
    {
        private static readonly Encoding BinEncoding =
            Encoding.GetEncoding(1252);
        #region "ToBin"
        /// <summary>
        /// Serializes an object instance to binary using BinaryFormatter.
        /// 
        /// Note: Object must be marked with Serializable attribute.
        /// </summary>
        /// <param name="instance">Object to serialize</param>
        /// <returns>Serialized byte array</returns>
        public static byte[] ToBin<T>(this T instance, CompressionType compression = CompressionType.None)
        {
            return SerializeInternal(instance, compression);
        }


        /// <summary>
        /// Serializes an object instance to binary using BinaryFormatter.
        /// 
        /// Note: Object must be marked with Serialializable attribute.
        /// </summary>
        /// <param name="instance">Object to serialize</param>
        /// <returns>Binary String in .NET string format</returns>
        public static string ToBinString<T>(this T instance, CompressionType compression = CompressionType.None)
        {
            return SerializeInternal(instance, compression).MakeString(BinEncoding);
        }

        /// <summary>
        /// Serializes an object instance to binary using BinaryFormatter.
        /// 
        /// Note: Object must be marked with Serializable attribute.
        /// </summary>
        /// <param name="instance">Object to serialize</param>
        /// <param name="fileName">Name of file to serialize to</param>
        public static void ToBinFile<T>(this T instance, string fileName, CompressionType compression = CompressionType.None)
        {
            using (var fs = new FileStream(fileName, FileExtensions.GetFileMode(fileName), FileAccess.Write,
                                           FileShare.Write))
            {
                SerializeInternal(instance, fs, compression);
            }
        }
        #endregion

        #region "FromBin"
        /// <summary>
        /// Unserializes an object from a Binary byte array into an instance
        /// </summary>
        /// <param name="data">Byte array to deserialize from</param>
        /// <returns>Instance of the deserialized object.</returns>
        public static object FromBin(this byte[] data, CompressionType compression = CompressionType.None)
        {
            return DeserializeInternal(data, compression);
        }

        /// <summary>
        /// Unserializes an object from a Binary string into an instance
        /// </summary>
        /// <param name="data">Binary string</param>
        /// <returns>Instance of the deserialized object.</returns>
        public static object FromBin(this string data, CompressionType compression = CompressionType.None)
        {
            return DeserializeInternal(data.MakeBytes(BinEncoding), compression);
        }


        /// <summary>
        /// Unserializes an object from a file into an instance
        /// </summary>
        /// <param name="fileName">Name of file to deserialize from</param>
        /// <returns>Instance of the deserialized object.</returns>
        public static object FromBinFile(this string fileName, CompressionType compression = CompressionType.None)
        {
            using (Stream fs = File.OpenRead(fileName))
            {
                return DeserializeInternal(fs, compression);
            }
        }

        /// <summary>
        /// Unserializes an object from a Binary byte array into an instance
        /// </summary>
        /// <param name="data">Byte array to deserialize from</param>
        /// <returns>Instance of the deserialized object.</returns>
        public static T FromBin<T>(this byte[] data, CompressionType compression = CompressionType.None)
        {
            return (T) DeserializeInternal(data, compression);
        }

        /// <summary>
        /// Unserializes an object from a Binary string into an instance
        /// </summary>
        /// <param name="data">Binary string</param>
        /// <returns>Instance of the deserialized object.</returns>
        public static T FromBin<T>(this string data, CompressionType compression = CompressionType.None)
        {
            return (T) DeserializeInternal(data.MakeBytes(BinEncoding), compression);
        }


        /// <summary>
        /// Unserializes an object from a file into an instance
        /// </summary>
        /// <param name="fileName">Name of file to deserialize from</param>
        /// <returns>Instance of the deserialized object.</returns>
        public static T FromBinFile<T>(this string fileName, CompressionType compression = CompressionType.None)
        {
            using (Stream fs = File.OpenRead(fileName))
            {
                return (T) DeserializeInternal(fs, compression);
            }
        }
        #endregion

        private static byte[] SerializeInternal<T>(this T instance, CompressionType compression)
        {
            using (var ms = new MemoryStream())
            {
                SerializeInternal(instance, ms, compression);
                return ms.ToArray();
            }
        }

        private static void SerializeInternal<T>(this T instance, Stream stream, CompressionType compression)
        {
            if (compression == CompressionType.None)
            {
                GetFormatter().Serialize(stream, instance);
                return;
            }

            using (var compressStream = stream.CreateCompressionStream(compression))
            {
                GetFormatter().Serialize(compressStream, instance);
            }
        }

        private static object DeserializeInternal(this byte[] data, CompressionType compression)
        {
            using (var ms = new MemoryStream(data))
                return DeserializeInternal(ms, compression);
        }

        private static object DeserializeInternal(this Stream stream, CompressionType compression)
        {
            if (compression == CompressionType.None)
            {
                return GetFormatter().Deserialize(stream);
            }

            using (var compressStream = stream.CreateDecompressionStream(compression))
            {
                return GetFormatter().Deserialize(compressStream);
            }
        }

        private static BinaryFormatter GetFormatter()
        {
            return new BinaryFormatter();
        }
    }
}
