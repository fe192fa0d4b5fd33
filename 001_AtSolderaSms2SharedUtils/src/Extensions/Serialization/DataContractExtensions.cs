namespace At.Soldera.Sms2.Shared.Utils.Extensions.Serialization
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Runtime.Serialization;
    using System.Text;
    using System.Xml;

    using At.Soldera.Sms2.Shared.Utils.Extensions.Sys;

    /// <summary>
    /// The data contract extensions.
    /// </summary>
    public static class DataContractExtensions
    {
        /// <summary>
        /// The bin encoding.
        /// </summary>
        private static readonly Encoding BinEncoding = Encoding.GetEncoding(1252);

        /// <summary>
        /// The to data contract.
        /// </summary>
        /// <param name="instance">
        /// The instance.
        /// </param>
        /// <param name="compression">
        /// The compression.
        /// </param>
        /// <param name="surrogate">
        /// The surrogate.
        /// </param>
        /// <typeparam name="T">
        /// Type of the object to serialize.
        /// </typeparam>
        /// <returns>
        /// The serialized object.
        /// </returns>
        public static byte[] ToDataContract<T>(
            this T instance,
            CompressionType compression = CompressionType.None,
            IDataContractSurrogate surrogate = null)
        {
            return SerializeInternal(instance, compression, surrogate);
        }

        /// <summary>
        /// The to data contract file.
        /// </summary>
        /// <param name="instance">
        /// The instance.
        /// </param>
        /// <param name="fileName">
        /// The file name.
        /// </param>
        /// <param name="compression">
        /// The compression.
        /// </param>
        /// <param name="surrogate">
        /// The surrogate.
        /// </param>
        /// <typeparam name="T">
        /// Type of the object to serialize.
        /// </typeparam>
        public static void ToDataContractFile<T>(
            this T instance,
            string fileName,
            CompressionType compression = CompressionType.None,
            IDataContractSurrogate surrogate = null)
        {
            SerializeInternal(instance, fileName, compression, surrogate);
        }

        /// <summary>
        /// The to data contract string.
        /// </summary>
        /// <param name="instance">
        /// The instance.
        /// </param>
        /// <param name="compression">
        /// The compression.
        /// </param>
        /// <param name="surrogate">
        /// The surrogate.
        /// </param>
        /// <typeparam name="T">
        /// Type of the object to serialize.
        /// </typeparam>
        /// <returns>
        /// The serialized object.
        /// </returns>
        public static string ToDataContractString<T>(
            this T instance,
            CompressionType compression = CompressionType.None,
            IDataContractSurrogate surrogate = null)
        {
            switch (compression)
            {
                case CompressionType.None:
                    return instance.ToDataContract(compression, surrogate).MakeString();
                default:
                    return instance.ToDataContract(compression, surrogate).MakeString(BinEncoding);
            }
        }

        /// <summary>
        /// Serializes a data contract to a formatted xml string. 
        /// Use only for debugging purposes.
        /// </summary>
        /// <param name="instance">
        /// The instance.
        /// </param>
        /// <typeparam name="T">
        /// Type of the object to serialize.
        /// </typeparam>
        /// <returns>
        /// The formatted xml.
        /// </returns>
        public static string ToFormattedDataContract<T>(this T instance)
        {
            StringBuilder buffer = new StringBuilder();
            using (XmlWriter writer = XmlWriter.Create(buffer, XmlHelpers.FormattedXml))
            {
                new DataContractSerializer(typeof(T)).WriteObject(writer, instance);
            }

            return buffer.ToString();
        }

        /// <summary>
        /// The from data contract.
        /// </summary>
        /// <param name="data">
        /// The data.
        /// </param>
        /// <param name="compression">
        /// The compression.
        /// </param>
        /// <param name="surrogate">
        /// The surrogate.
        /// </param>
        /// <returns>
        /// The deserialized object.
        /// </returns>
        public static object FromDataContract(
            this byte[] data,
            CompressionType compression = CompressionType.None,
            IDataContractSurrogate surrogate = null)
        {
            return XmlHelpers.GetContractType(data, compression)
                .DeserializeInternal(data, compression, surrogate);
        }

        /// <summary>
        /// The from data contract.
        /// </summary>
        /// <param name="data">
        /// The data.
        /// </param>
        /// <param name="compression">
        /// The compression.
        /// </param>
        /// <param name="surrogate">
        /// The surrogate.
        /// </param>
        /// <returns>
        /// The deserialized object.
        /// </returns>
        public static object FromDataContract(
            this string data,
            CompressionType compression = CompressionType.None,
            IDataContractSurrogate surrogate = null)
        {
            switch (compression)
            {
                case CompressionType.None:
                    return data.MakeBytes().FromDataContract(compression, surrogate);
                default:
                    return data.MakeBytes(BinEncoding).FromDataContract(compression, surrogate);
            }
        }

        /// <summary>
        /// The from data contract file.
        /// </summary>
        /// <param name="fileName">
        /// The file name.
        /// </param>
        /// <param name="compression">
        /// The compression.
        /// </param>
        /// <param name="surrogate">
        /// The surrogate.
        /// </param>
        /// <returns>
        /// The deserialized object.
        /// </returns>
        public static object FromDataContractFile(
            this string fileName,
            CompressionType compression = CompressionType.None,
            IDataContractSurrogate surrogate = null)
        {
            return XmlHelpers.GetContractType(fileName, compression)
                .DeserializeInternal(fileName, compression, surrogate);
        }

        /// <summary>
        /// The from data contract.
        /// </summary>
        /// <param name="data">
        /// The data.
        /// </param>
        /// <param name="compression">
        /// The compression.
        /// </param>
        /// <param name="surrogate">
        /// The surrogate.
        /// </param>
        /// <typeparam name="T">
        /// Type of the object to deserialize.
        /// </typeparam>
        /// <returns>
        /// The deserialized object.
        /// </returns>
        public static T FromDataContract<T>(
            this byte[] data,
            CompressionType compression = CompressionType.None,
            IDataContractSurrogate surrogate = null)
        {
            return (T)typeof(T).DeserializeInternal(data, compression, surrogate);
        }

        /// <summary>
        /// The from data contract string.
        /// </summary>
        /// <param name="data">
        /// The data.
        /// </param>
        /// <param name="compression">
        /// The compression.
        /// </param>
        /// <param name="surrogate">
        /// The surrogate.
        /// </param>
        /// <typeparam name="T">
        /// Type of the object to deserialize.
        /// </typeparam>
        /// <returns>
        /// The deserialized object.
        /// </returns>
        public static T FromDataContractString<T>(
            this string data,
            CompressionType compression = CompressionType.None,
            IDataContractSurrogate surrogate = null)
        {
            switch (compression)
            {
                case CompressionType.None:
                    return data.MakeBytes().FromDataContract<T>(compression, surrogate);
                default:
                    return data.MakeBytes(BinEncoding).FromDataContract<T>(compression, surrogate);
            }
        }

        /// <summary>
        /// The from data contract.
        /// </summary>
        /// <param name="data">
        /// The data.
        /// </param>
        /// <param name="compression">
        /// The compression.
        /// </param>
        /// <param name="surrogate">
        /// The surrogate.
        /// </param>
        /// <typeparam name="T">
        /// Type of the object to deserialize.
        /// </typeparam>
        /// <returns>
        /// The deserialized object.
        /// </returns>
        public static T FromDataContract<T>(
            this string data,
            CompressionType compression = CompressionType.None,
            IDataContractSurrogate surrogate = null)
        {
            switch (compression)
            {
                case CompressionType.None:
                    return data.MakeBytes().FromDataContract<T>(compression, surrogate);
                default:
                    return data.MakeBytes(BinEncoding).FromDataContract<T>(compression, surrogate);
            }
        }

        /// <summary>
        /// The from data contract file.
        /// </summary>
        /// <param name="fileName">
        /// The file name.
        /// </param>
        /// <param name="compression">
        /// The compression.
        /// </param>
        /// <param name="surrogate">
        /// The surrogate.
        /// </param>
        /// <typeparam name="T">
        /// Type of the object to deserialize.
        /// </typeparam>
        /// <returns>
        /// The deserialized object.
        /// </returns>
        public static T FromDataContractFile<T>(
            this string fileName,
            CompressionType compression = CompressionType.None,
            IDataContractSurrogate surrogate = null)
        {
            return (T)typeof(T).DeserializeInternal(fileName, compression, surrogate);
        }

        #region

        /// <summary>
        /// The serialize internal.
        /// </summary>
        /// <param name="instance">
        /// The instance.
        /// </param>
        /// <param name="compression">
        /// The compression.
        /// </param>
        /// <param name="surrogate">
        /// The surrogate.
        /// </param>
        /// <typeparam name="T">
        /// Type of the object to serialize.
        /// </typeparam>
        /// <returns>
        /// The serialized object.
        /// </returns>
        private static byte[] SerializeInternal<T>(
            this T instance,
            CompressionType compression,
            IDataContractSurrogate surrogate = null)
        {
            using (var stream = new MemoryStream())
            {
                instance.SerializeInternal(stream, compression, surrogate);
                return stream.ToArray();
            }
        }

        /// <summary>
        /// The serialize internal.
        /// </summary>
        /// <param name="instance">
        /// The instance.
        /// </param>
        /// <param name="fileName">
        /// The file name.
        /// </param>
        /// <param name="compression">
        /// The compression.
        /// </param>
        /// <param name="surrogate">
        /// The surrogate.
        /// </param>
        /// <typeparam name="T">
        /// Type of the object to serialize.
        /// </typeparam>
        private static void SerializeInternal<T>(
            this T instance,
            string fileName,
            CompressionType compression,
            IDataContractSurrogate surrogate = null)
        {
            using (var file = new FileStream(fileName, fileName.GetFileMode(), FileAccess.Write, FileShare.Write))
            {
                instance.SerializeInternal(file, compression, surrogate);
                file.Close();
            }
        }

        /// <summary>
        /// The serialize internal.
        /// </summary>
        /// <param name="instance">
        /// The instance.
        /// </param>
        /// <param name="stream">
        /// The stream.
        /// </param>
        /// <param name="compression">
        /// The compression.
        /// </param>
        /// <param name="surrogate">
        /// The surrogate.
        /// </param>
        /// <typeparam name="T">
        /// Type of the object to serialize.
        /// </typeparam>
        private static void SerializeInternal<T>(
            this T instance,
            Stream stream,
            CompressionType compression,
            IDataContractSurrogate surrogate = null)
        {
            string[] namespaces = instance.GetXmlNamespaces();
            switch (compression)
            {
                case CompressionType.None:
                    if (namespaces.Any())
                    {
                        using (var writer = XmlWriter.Create(stream, XmlHelpers.WriterSettings))
                        {
                            instance.WriteXml(writer, surrogate, namespaces);
                        }
                    }
                    else
                    {
                        typeof(T).GetSerializer(surrogate).WriteObject(stream, instance);
                    }

                    break;
                default:
                    using (var compressionStream = stream.CreateCompressionStream(compression))
                    {
                        if (namespaces.Any())
                        {
                            using (var writer = XmlWriter.Create(compressionStream, XmlHelpers.WriterSettings))
                            {
                                instance.WriteXml(writer, surrogate, namespaces);
                            }
                        }
                        else
                        {
                            typeof(T).GetSerializer(surrogate).WriteObject(compressionStream, instance);
                        }
                    }

                    break;
            }
        }

        /// <summary>
        /// The deserialize internal.
        /// </summary>
        /// <param name="type">
        /// The type.
        /// </param>
        /// <param name="data">
        /// The data.
        /// </param>
        /// <param name="compression">
        /// The compression.
        /// </param>
        /// <param name="surrogate">
        /// The surrogate.
        /// </param>
        /// <returns>
        /// The deserialized object.
        /// </returns>
        private static object DeserializeInternal(
            this Type type,
            byte[] data,
            CompressionType compression,
            IDataContractSurrogate surrogate = null)
        {
            using (var stream = new MemoryStream(data))
            {
                return type.DeserializeInternal(stream, compression, surrogate);
            }
        }

        /// <summary>
        /// The deserialize internal.
        /// </summary>
        /// <param name="type">
        /// The type.
        /// </param>
        /// <param name="fileName">
        /// The file name.
        /// </param>
        /// <param name="compression">
        /// The compression.
        /// </param>
        /// <param name="surrogate">
        /// The surrogate.
        /// </param>
        /// <returns>
        /// The deserialized object.
        /// </returns>
        private static object DeserializeInternal(
            this Type type,
            string fileName,
            CompressionType compression,
            IDataContractSurrogate surrogate = null)
        {
            using (var file = File.OpenRead(fileName))
            {
                return type.DeserializeInternal(file, compression, surrogate);
            }
        }

        /// <summary>
        /// The deserialize internal.
        /// </summary>
        /// <param name="type">
        /// The type.
        /// </param>
        /// <param name="stream">
        /// The stream.
        /// </param>
        /// <param name="compression">
        /// The compression.
        /// </param>
        /// <param name="surrogate">
        /// The surrogate.
        /// </param>
        /// <returns>
        /// The deserialized object.
        /// </returns>
        private static object DeserializeInternal(
            this Type type,
            Stream stream,
            CompressionType compression,
            IDataContractSurrogate surrogate = null)
        {
            switch (compression)
            {
                case CompressionType.None:
                    return type.GetSerializer(surrogate).ReadObject(stream);
                default:
                    using (var decompressionStream = stream.CreateDecompressionStream(compression))
                    {
                        return type.GetSerializer(surrogate).ReadObject(decompressionStream);
                    }
            }
        }

        /// <summary>
        /// The get serializer.
        /// </summary>
        /// <param name="type">
        /// The type.
        /// </param>
        /// <param name="surrogate">
        /// The surrogate.
        /// </param>
        /// <returns>
        /// The <see cref="DataContractSerializer"/>.
        /// </returns>
        private static DataContractSerializer GetSerializer(this Type type, IDataContractSurrogate surrogate = null)
        {
            return surrogate != null
                ? new DataContractSerializer(type, SerializationConfig.KnownTypes, Int32.MaxValue, false, false, surrogate)
                : new DataContractSerializer(type, SerializationConfig.KnownTypes);
        }

        /// <summary>
        /// The write xml.
        /// </summary>
        /// <param name="instance">
        /// The instance.
        /// </param>
        /// <param name="writer">
        /// The writer.
        /// </param>
        /// <param name="surrogate">
        /// The surrogate.
        /// </param>
        /// <param name="namespaces">
        /// The namespaces.
        /// </param>
        /// <typeparam name="T">
        /// The type to write.
        /// </typeparam>
        private static void WriteXml<T>(
            this T instance,
            XmlWriter writer,
            IDataContractSurrogate surrogate = null,
            string[] namespaces = null)
        {
            DataContractSerializer serializer = typeof(T).GetSerializer(surrogate);
            DataContractAttribute contractAttribute = typeof(T).GetCustomAttribute<DataContractAttribute>();

            serializer.WriteStartObject(writer, instance);

            if (namespaces.HasItems())
            {
                int nsIndex = (97 + namespaces.Length) - 1;
                foreach (string n in namespaces)
                {
                    writer.WriteAttributeString("xmlns", ((char)nsIndex).ToString(), null, n);
                    nsIndex--;
                }
            }

            serializer.WriteObjectContent(writer, instance);
            serializer.WriteEndObject(writer);
        }

        /// <summary>
        /// The get xml namespaces.
        /// </summary>
        /// <param name="instance">
        /// The instance.
        /// </param>
        /// <typeparam name="T">
        /// Type of the instance
        /// </typeparam>
        /// <returns>
        /// An array of namespace strings.
        /// </returns>
        private static string[] GetXmlNamespaces<T>(this T instance)
        {
            DataContractAttribute dataContract = typeof(T).GetCustomAttribute<DataContractAttribute>();
            string[] namespaces = dataContract != null && dataContract.Namespace.IsNotNullOrEmpty()
                                      ? SerializationConfig.Namespaces.Except(
                                          new[] { dataContract.Namespace }).ToArray()
                                      : SerializationConfig.Namespaces;

            return namespaces
                .Where(i => i.IsNotNullOrEmpty())
                .ToArray();
        }

        #endregion
    }
}
