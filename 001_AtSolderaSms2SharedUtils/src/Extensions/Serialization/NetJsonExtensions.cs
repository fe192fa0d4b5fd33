namespace At.Soldera.Sms2.Shared.Utils.Extensions.Serialization
{
    using System;
    using System.IO;
    using System.Runtime.Serialization.Formatters;
    using System.Text;

    using Newtonsoft.Json;

    using At.Soldera.Sms2.Shared.Utils.Extensions.Sys;

    /// <summary>
    /// The NetJson extensions.
    /// </summary>
    public static class NetJsonExtensions
    {
        /// <summary>
        /// The write settings auto.
        /// </summary>
        private static readonly JsonSerializerSettings WriteSettingsAuto = new JsonSerializerSettings
                                                                            {
                                                                                TypeNameAssemblyFormat =
                                                                                    FormatterAssemblyStyle.Simple,
                                                                                TypeNameHandling =
                                                                                    TypeNameHandling.Auto
                                                                            };

        /// <summary>
        /// The write settings all.
        /// </summary>
        private static readonly JsonSerializerSettings WriteSettingsAll = new JsonSerializerSettings
                                                                           {
                                                                               TypeNameAssemblyFormat =
                                                                                   FormatterAssemblyStyle.Simple,
                                                                               TypeNameHandling =
                                                                                   TypeNameHandling.All
                                                                           };

        /// <summary>
        /// The read settings.
        /// </summary>
        private static readonly JsonSerializerSettings ReadSettings = new JsonSerializerSettings
                                                                       {
                                                                           TypeNameHandling =
                                                                               TypeNameHandling.Objects
                                                                       };

        /// <summary>
        /// The bin encoding.
        /// </summary>
        private static readonly Encoding BinEncoding = Encoding.GetEncoding(1252);

        /// <summary>
        /// The to net json.
        /// </summary>
        /// <param name="instance">
        /// The instance.
        /// </param>
        /// <param name="compression">
        /// The compression.
        /// </param>
        /// <typeparam name="T">
        /// Type of the objet to serialize
        /// </typeparam>
        /// <returns>
        /// The serialized object.
        /// </returns>
        /// <remarks>
        /// Allows deserialization of any type.
        /// </remarks>
        public static byte[] ToNetJson<T>(this T instance, CompressionType compression = CompressionType.None)
        {
            return instance.SerializeInternal(compression, WriteSettingsAuto);
        }

        /// <summary>
        /// The to net json string.
        /// </summary>
        /// <param name="instance">
        /// The instance.
        /// </param>
        /// <param name="compression">
        /// The compression.
        /// </param>
        /// <typeparam name="T">
        /// Type of the object to serialize
        /// </typeparam>
        /// <returns>
        /// The serialized object.
        /// </returns>
        /// <remarks>
        /// Allows deserialization of any type.
        /// </remarks>
        public static string ToNetJsonString<T>(this T instance, CompressionType compression = CompressionType.None)
        {
            return instance.SerializeInternal(compression, WriteSettingsAuto).MakeString(BinEncoding);
        }

        /// <summary>
        /// The to net json file.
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
        /// <typeparam name="T">
        /// Type of the object to serialize
        /// </typeparam>
        /// <remarks>
        /// Allows deserialization of any type.
        /// </remarks>
        public static void ToNetJsonFile<T>(this T instance, string fileName, CompressionType compression = CompressionType.None)
        {
            using (var file = new FileStream(fileName, fileName.GetFileMode(), FileAccess.Write, FileShare.Write))
            {
                instance.SerializeInternal(file, compression, WriteSettingsAuto);
            }
        }

        /// <summary>
        /// The from net json.
        /// </summary>
        /// <param name="data">
        /// The data.
        /// </param>
        /// <param name="compression">
        /// The compression.
        /// </param>
        /// <returns>
        /// The deserialized object.
        /// </returns>
        public static object FromNetJson(this byte[] data, CompressionType compression = CompressionType.None)
        {
            return data.DeserializeInternal(compression);
        }

        /// <summary>
        /// The from net json.
        /// </summary>
        /// <param name="data">
        /// The data.
        /// </param>
        /// <param name="compression">
        /// The compression.
        /// </param>
        /// <returns>
        /// The deserialized object.
        /// </returns>
        public static object FromNetJson(this string data, CompressionType compression = CompressionType.None)
        {
            return data.MakeBytes(BinEncoding).DeserializeInternal(compression);
        }

        /// <summary>
        /// The from net json.
        /// </summary>
        /// <param name="fileName">
        /// The file name.
        /// </param>
        /// <param name="compression">
        /// The compression.
        /// </param>
        /// <returns>
        /// The deserialized object.
        /// </returns>
        public static object FromNetJsonFile(this string fileName, CompressionType compression = CompressionType.None)
        {
            using (var file = File.OpenRead(fileName))
            {
                return file.DeserializeInternal(compression);
            }
        }

        /// <summary>
        /// The from net json.
        /// </summary>
        /// <param name="data">
        /// The data.
        /// </param>
        /// <param name="compression">
        /// The compression.
        /// </param>
        /// <typeparam name="T">
        /// Type of the object to deserialize.
        /// </typeparam>
        /// <returns>
        /// The deserialized object.
        /// </returns>
        public static T FromNetJson<T>(
            this byte[] data, CompressionType compression = CompressionType.None)
        {
            return data.DeserializeInternal<T>(compression);
        }

        /// <summary>
        /// The from net json.
        /// </summary>
        /// <param name="data">
        /// The data.
        /// </param>
        /// <param name="compression">
        /// The compression.
        /// </param>
        /// <typeparam name="T">
        /// Type of the object to deserialize.
        /// </typeparam>
        /// <returns>
        /// The deserialized object.
        /// </returns>
        public static T FromNetJson<T>(this string data, CompressionType compression = CompressionType.None)
        {
            return data.MakeBytes(BinEncoding).DeserializeInternal<T>(compression);
        }

        /// <summary>
        /// The from net json.
        /// </summary>
        /// <param name="data">
        /// The data.
        /// </param>
        /// <param name="instanceType">
        /// The instance type
        /// </param>
        /// <param name="compression">
        /// The compression.
        /// </param>
        /// <returns>
        /// The deserialized object.
        /// </returns>
        public static object FromNetJson(this string data, Type instanceType, CompressionType compression = CompressionType.None)
        {
            var value = data.MakeBytes(BinEncoding).DeserializeInternal(compression);
            return value is Newtonsoft.Json.Linq.JToken token ? token.ToObject(instanceType, GetReadSerializer()) : value;
        }

        /// <summary>
        /// The from net json file.
        /// </summary>
        /// <param name="fileName">
        /// The file name.
        /// </param>
        /// <param name="compression">
        /// The compression.
        /// </param>
        /// <typeparam name="T">
        /// Type of the object to deserialize.
        /// </typeparam>
        /// <returns>
        /// The deserialized object.
        /// </returns>
        public static T FromNetJsonFile<T>(this string fileName, CompressionType compression = CompressionType.None)
        {
            using (var file = File.OpenRead(fileName))
            {
                return file.DeserializeInternal<T>(compression);
            }
        }

        /// <summary>
        /// The to typed net json.
        /// </summary>
        /// <param name="instance">
        /// The instance.
        /// </param>
        /// <param name="compression">
        /// The compression.
        /// </param>
        /// <typeparam name="T">
        /// Type of the object to serialize.
        /// </typeparam>
        /// <returns>
        /// The serialized object.
        /// </returns>
        public static byte[] ToTypedNetJson<T>(
            this T instance,
            CompressionType compression = CompressionType.None)
        {
            return instance.SerializeInternal(compression, WriteSettingsAll);
        }

        /// <summary>
        /// The to typed net json string.
        /// </summary>
        /// <param name="instance">
        /// The instance.
        /// </param>
        /// <param name="compression">
        /// The compression.
        /// </param>
        /// <typeparam name="T">
        /// Type of the object to serialize.
        /// </typeparam>
        /// <returns>
        /// The serialized object.
        /// </returns>
        public static string ToTypedNetJsonString<T>(
            this T instance,
            CompressionType compression = CompressionType.None)
        {
            return instance.SerializeInternal(compression, WriteSettingsAll).MakeString(BinEncoding);
        }

        /// <summary>
        /// The to typed net json file.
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
        /// <typeparam name="T">
        /// Type of the object to serialize.
        /// </typeparam>
        public static void ToTypedNetJsonFile<T>(
            this T instance,
            string fileName,
            CompressionType compression = CompressionType.None)
        {
            using (var file = new FileStream(fileName, fileName.GetFileMode(), FileAccess.Write, FileShare.Write))
            {
                instance.SerializeInternal(file, compression, WriteSettingsAll);
            }
        }

        /// <summary>
        /// The from typed net json.
        /// </summary>
        /// <param name="data">
        /// The data.
        /// </param>
        /// <param name="compression">
        /// The compression.
        /// </param>
        /// <returns>
        /// The deserialized object.
        /// </returns>
        public static object FromTypedNetJson(this byte[] data, CompressionType compression = CompressionType.None)
        {
            return data.FromNetJson(compression);
        }

        /// <summary>
        /// The from typed net json file.
        /// </summary>
        /// <param name="fileName">
        /// The file name.
        /// </param>
        /// <param name="compression">
        /// The compression.
        /// </param>
        /// <returns>
        /// The deserialized object.
        /// </returns>
        public static object FromTypedNetJsonFile(this string fileName, CompressionType compression = CompressionType.None)
        {
            return fileName.FromNetJsonFile(compression);
        }

        /// <summary>
        /// The from typed net json string.
        /// </summary>
        /// <param name="data">
        /// The data.
        /// </param>
        /// <param name="compression">
        /// The compression.
        /// </param>
        /// <returns>
        /// The deserialized object.
        /// </returns>
        public static object FromTypedNetJsonString(this string data, CompressionType compression = CompressionType.None)
        {
            return data.FromNetJson(compression);
        }

        /// <summary>
        /// The from typed net json.
        /// </summary>
        /// <param name="data">
        /// The data.
        /// </param>
        /// <param name="compression">
        /// The compression.
        /// </param>
        /// <typeparam name="T">
        /// Type of the object to deserialize.
        /// </typeparam>
        /// <returns>
        /// The deserialized object.
        /// </returns>
        public static T FromTypedNetJson<T>(
            this byte[] data, CompressionType compression = CompressionType.None)
        {
            return data.FromNetJson<T>(compression);
        }

        /// <summary>
        /// The from typed net json file.
        /// </summary>
        /// <param name="fileName">
        /// The file name.
        /// </param>
        /// <param name="compression">
        /// The compression.
        /// </param>
        /// <typeparam name="T">
        /// Type of the object to deserialize.
        /// </typeparam>
        /// <returns>
        /// The deserialized object.
        /// </returns>
        public static T FromTypedNetJsonFile<T>(
            this string fileName, CompressionType compression = CompressionType.None)
        {
            return fileName.FromNetJsonFile<T>(compression);
        }

        /// <summary>
        /// The from typed net json string.
        /// </summary>
        /// <param name="data">
        /// The data.
        /// </param>
        /// <param name="compression">
        /// The compression.
        /// </param>
        /// <typeparam name="T">
        /// Type of the object to deserialize.
        /// </typeparam>
        /// <returns>
        /// The deserialized object.
        /// </returns>
        public static T FromTypedNetJsonString<T>(this string data, CompressionType compression = CompressionType.None)
        {
            return data.FromNetJson<T>(compression);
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
        /// <param name="settings">
        /// The settings.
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
            JsonSerializerSettings settings)
        {
            using (var stream = new MemoryStream())
            {
                instance.SerializeInternal(stream, compression, settings);
                return stream.ToArray();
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
        /// <param name="settings">
        /// The settings.
        /// </param>
        /// <typeparam name="T">
        /// Type of the object to serialize.
        /// </typeparam>
        private static void SerializeInternal<T>(
            this T instance,
            Stream stream,
            CompressionType compression,
            JsonSerializerSettings settings)
        {
            switch (compression)
            {
                case CompressionType.None:
                    using (var writer = new StreamWriter(stream))
                    using (var jsonWriter = new JsonTextWriter(writer))
                    {
                        GetWriteSerializer(settings).Serialize(jsonWriter, instance);
                    }

                    break;
                default:
                    using (var compressionStream = stream.CreateCompressionStream(compression))
                    using (var writer = new StreamWriter(compressionStream))
                    using (var jsonWriter = new JsonTextWriter(writer))
                    {
                        GetWriteSerializer(settings).Serialize(jsonWriter, instance);
                    }

                    break;
            }
        }

        /// <summary>
        /// The get write serializer.
        /// </summary>
        /// <param name="settings">
        /// The settings.
        /// </param>
        /// <returns>
        /// The <see cref="JsonSerializer"/>.
        /// </returns>
        private static JsonSerializer GetWriteSerializer(JsonSerializerSettings settings)
        {
            var serializer = JsonSerializer.Create(settings);
            serializer.Formatting = Formatting.None;

            return serializer;
        }

        /// <summary>
        /// The deserialize internal.
        /// </summary>
        /// <param name="data">
        /// The data.
        /// </param>
        /// <param name="compression">
        /// The compression.
        /// </param>
        /// <typeparam name="T">
        /// The type of the object to deserialize
        /// </typeparam>
        /// <returns>
        /// The deserialized object.
        /// </returns>
        private static T DeserializeInternal<T>(
            this byte[] data, CompressionType compression)
        {
            using (var stream = new MemoryStream(data))
            {
                return stream.DeserializeInternal<T>(compression);
            }
        }

        /// <summary>
        /// The deserialize internal.
        /// </summary>
        /// <param name="data">
        /// The data.
        /// </param>
        /// <param name="compression">
        /// The compression.
        /// </param>
        /// <returns>
        /// The deserialized object.
        /// </returns>
        private static object DeserializeInternal(this byte[] data, CompressionType compression)
        {
            using (var stream = new MemoryStream(data))
            {
                return stream.DeserializeInternal(compression);
            }
        }

        /// <summary>
        /// The deserialize internal.
        /// </summary>
        /// <param name="stream">
        /// The stream.
        /// </param>
        /// <param name="compression">
        /// The compression.
        /// </param>
        /// <typeparam name="T">
        /// The type of the object to deserialize
        /// </typeparam>
        /// <returns>
        /// The deserialized object.
        /// </returns>
        private static T DeserializeInternal<T>(
            this Stream stream, CompressionType compression)
        {
            switch (compression)
            {
                case CompressionType.None:
                    using (var reader = new StreamReader(stream))
                    using (var jsonReader = new JsonTextReader(reader))
                    {
                        return GetReadSerializer().Deserialize<T>(jsonReader);
                    }
                default:
                    using (var cstream = stream.CreateDecompressionStream(compression))
                    using (var reader = new StreamReader(cstream))
                    using (var jsonReader = new JsonTextReader(reader))
                    {
                        return GetReadSerializer().Deserialize<T>(jsonReader);
                    }
            }
        }

        /// <summary>
        /// The deserialize internal.
        /// </summary>
        /// <param name="stream">
        /// The stream.
        /// </param>
        /// <param name="compression">
        /// The compression.
        /// </param>
        /// <returns>
        /// The deserialized object.
        /// </returns>
        private static object DeserializeInternal(this Stream stream, CompressionType compression)
        {
            switch (compression)
            {
                case CompressionType.None:
                    using (var reader = new StreamReader(stream))
                    using (var jsonReader = new JsonTextReader(reader))
                    {
                        return GetReadSerializer().Deserialize(jsonReader);
                    }

                default:
                    using (var cstream = stream.CreateDecompressionStream(compression))
                    using (var reader = new StreamReader(cstream))
                    using (var jsonReader = new JsonTextReader(reader))
                    {
                        return GetReadSerializer().Deserialize(jsonReader);
                    }
            }
        }

        /// <summary>
        /// The get read serializer.
        /// </summary>
        /// <returns>
        /// The <see cref="JsonSerializer"/>.
        /// </returns>
        private static JsonSerializer GetReadSerializer()
        {
            return JsonSerializer.Create(ReadSettings);
        }

        #endregion
    }
}
