using System;
using System.Linq;
using System.IO;
using System.Runtime.Serialization;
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
            return new BinaryFormatter { Binder = new DataTypeBinder() };
        }

        /// <summary>
        /// Binds the types of data only: those of other than the framework's assemblies, and of the framework primitives,
        /// enums, strings, dates, times, guids, decimals, exceptions and the collections of such types; a delegate or any other
        /// framework type is refused, so bytes from elsewhere can't make the formatter build one.
        /// </summary>
        private sealed class DataTypeBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                var type = Type.GetType(typeName + ", " + assemblyName);
                if (type == null || !IsDataType(type))
                {
                    throw new SerializationException(string.Format("Type {0}, {1} is not deserialized", typeName, assemblyName));
                }

                return type;
            }

            private static bool IsDataType(Type type)
            {
                if (type.IsArray)
                {
                    return IsDataType(type.GetElementType());
                }

                if (type.IsGenericType && !type.GetGenericArguments().All(IsDataType))
                {
                    return false;
                }

                var name = type.Assembly.GetName().Name;
                if (type.Assembly != typeof(object).Assembly && name != "System" && name != "System.Core" && !name.StartsWith("System.") && !name.StartsWith("Microsoft."))
                {
                    return !typeof(Delegate).IsAssignableFrom(type);
                }

                return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal) || type == typeof(DateTime)
                       || type == typeof(DateTimeOffset) || type == typeof(TimeSpan) || type == typeof(Guid) || typeof(Exception).IsAssignableFrom(type)
                       || type.Namespace == "System.Collections" || type.Namespace == "System.Collections.Generic" || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Nullable<>));
            }
        }
    }
}
