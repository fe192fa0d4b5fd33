/*
 * Turns objects into XML text or files with XmlSerializer, and writes and reads objects as
 * DataContract files, either plain or Deflate-compressed. Every method builds a new serializer for
 * the type argument T on each call, so T sets the root and shape, and the object passed in must be
 * assignable to T. The file readers check that the file exists first and throw ArgumentException
 * if it does not. The XML readers write the error and inner error messages to the console and
 * rethrow; the remaining catch blocks rethrow unchanged. The compressed writer and reader pair
 * only with each other, because both use the same Deflate framing.
 */
namespace At.Soldera.Sms2.Shared.Utils
{
    using System;
    using System.Collections.Concurrent;
    using System.Data.Common;
    using System.Data.SqlClient;
    using System.Globalization;
    using System.IO;
    using System.IO.Compression;
    using System.Runtime.Serialization;
    using System.Text;
    using System.Xml;
    using System.Xml.Serialization;

    public static class Serializer
    {
        /// <summary>
        /// Deserializes the content.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="reader">The reader.</param>
        /// <returns></returns>
        public static T Deserialize<T>(TextReader reader) where T : new()
        {
            // Has no new() check at runtime and catches nothing; deserialization errors reach the
            // caller directly.
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            return (T)serializer.Deserialize(reader);
        }

        /// <summary>
        /// Deserializes the given file.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="fileName">Name of the file.</param>
        /// <returns></returns>
        public static T Deserialize<T>(string fileName)
        {
            T outputObject;
            // A missing file is reported as ArgumentException, not FileNotFoundException.
            if (!File.Exists(fileName))
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "File {0} does not exist.", fileName));
            }

            try
            {
                using (XmlReader reader = XmlReader.Create(fileName))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(T));
                    outputObject = (T)serializer.Deserialize(reader);
                }
            }
            catch (Exception e)
            {
                // XmlSerializer wraps parse errors in an InvalidOperationException whose
                // InnerException holds the detail, so both messages are printed.
                Console.WriteLine("Deserializer: {0}, {1}", e.Message,
                                   e.InnerException == null ? string.Empty : e.InnerException.Message);
                // The bare throw keeps the original stack trace.
                throw;
            }

            return outputObject;
        }

        /// <summary>
        /// Deserializes the content.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="data">The data.</param>
        /// <returns></returns>
        public static T DeserializeContent<T>(string data) where T : new()
        {
            // Null or empty content is rejected before any reader is created.
            if (string.IsNullOrEmpty(data))
            {
                throw new ArgumentException(
                "Content for deserialization must not be null or empty.", "data");
            }

            try
            {
                StringReader stringReader = null;
                T outputObject;

                stringReader = new StringReader(data);
                using (XmlReader reader = XmlReader.Create(stringReader))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(T));

                    outputObject = (T)serializer.Deserialize(reader);
                }

                return outputObject;
            }
            catch (Exception e)
            {
                Console.WriteLine("Deserializer: {0}, {1}", e.Message,
                                    e.InnerException == null ? string.Empty : e.InnerException.Message);
                throw;
            }
        }

        /// <summary>
        /// The serializer is built for T, not for data's runtime type, so data must be a T.
        /// </summary>
        public static string Serialize<T>(object data)
        {
            StringWriter writer = null;
            try
            {
                // StringWriter reports UTF-16 as its encoding, so the XML declaration names utf-16
                // whatever the culture is.
                writer = new StringWriter(CultureInfo.CurrentCulture);
                var serializer = new XmlSerializer(typeof(T));
                serializer.Serialize(writer, data);
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                if (writer != null)
                    writer.Close();
            }

            // StringWriter keeps its buffer after Close, so ToString still returns the XML that
            // was written.
            return writer.ToString();
        }

        public static string Serialize<T>(object data, XmlSerializerNamespaces ns)
        {
            StringWriter writer = null;
            try
            {
                writer = new StringWriter(CultureInfo.CurrentCulture);
                var serializer = new XmlSerializer(typeof(T));

                // A null ns falls back to the serializer's default namespace declarations.
                if (ns != null)
                    serializer.Serialize(writer, data, ns);
                else
                    serializer.Serialize(writer, data);

            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                if (writer != null)
                    writer.Close();
            }

            return writer.ToString();
        }

        public static void Serialize<T>(string fileName, object data)
        {
            XmlWriter writer = null;
            try
            {

                // FileMode.Create overwrites any existing file, and the XML is written as UTF-16.
                // Closing the writer also closes the FileStream.
                writer = new XmlTextWriter(new FileStream(fileName, FileMode.Create), Encoding.Unicode);
                var serializer = new XmlSerializer(typeof(T));
                serializer.Serialize(writer, data);

            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                if (writer != null)
                    writer.Close();
            }
        }

        public static void SerializeAsDataContractCompressed<T>(string fileName, object data, IDataContractSurrogate surrogate = null)
        {
            try
            {
                // Int32.MaxValue removes the item limit on the object graph. Because
                // preserveObjectReferences is false, an object reached by two paths is written
                // twice. The surrogate is optional.
                var dataContractSerializer = new DataContractSerializer(
                    type: typeof(T),
                    knownTypes: null,
                    maxItemsInObjectGraph: Int32.MaxValue,
                    ignoreExtensionDataObject: false,
                    preserveObjectReferences: false,
                    dataContractSurrogate: surrogate);
                // This writes a raw Deflate stream with no gzip header, so only
                // DeflateStream-based readers such as DeserializeAsDataContractCompressed can read
                // it. The Deflate stream is disposed before the file stream, which flushes the
                // last compressed block.
                using (var fileStream = new FileStream(fileName, FileMode.Create))
                using (var gZipStream = new DeflateStream(fileStream, CompressionMode.Compress))
                    dataContractSerializer.WriteObject(gZipStream, data);
            }
            catch (Exception)
            {
                throw;
            }

        }

        public static T DeserializeAsDataContractCompressed<T>(string fileName, IDataContractSurrogate surrogate = null)
        {
            if (!File.Exists(fileName))
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "File {0} does not exist.", fileName));
            }

            try
            {
                var dataContractSerializer = new DataContractSerializer(
                    type: typeof(T),
                    knownTypes: null,
                    maxItemsInObjectGraph: Int32.MaxValue,
                    ignoreExtensionDataObject: false,
                    preserveObjectReferences: false,
                    dataContractSurrogate: surrogate);

                // The file must hold Deflate data written by SerializeAsDataContractCompressed for
                // the same T.
                using (var fileStream = new FileStream(fileName, FileMode.Open))
                using (var gZipStream = new DeflateStream(fileStream, CompressionMode.Decompress))
                    return (T)dataContractSerializer.ReadObject(gZipStream);
            }
            catch (Exception)
            {
                throw;
            }

        }

        public static void SerializeAsDataContract<T>(string fileName, object data, IDataContractSurrogate surrogate = null)
        {
            try
            {
                var dataContractSerializer = new DataContractSerializer(
                    type: typeof(T),
                    knownTypes: null,
                    maxItemsInObjectGraph: Int32.MaxValue,
                    ignoreExtensionDataObject: false,
                    preserveObjectReferences: false,
                    dataContractSurrogate: surrogate);
                // Writes the uncompressed DataContract XML, overwriting any existing file.
                using (var fileStream = new FileStream(fileName, FileMode.Create))
                    dataContractSerializer.WriteObject(fileStream, data);
            }
            catch (Exception)
            {
                throw;
            }

        }

        public static T DeserializeAsDataContract<T>(string fileName, IDataContractSurrogate surrogate = null)
        {
            if (!File.Exists(fileName))
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "File {0} does not exist.", fileName));
            }

            try
            {
                var dataContractSerializer = new DataContractSerializer(
                    type: typeof(T),
                    knownTypes: null,
                    maxItemsInObjectGraph: Int32.MaxValue,
                    ignoreExtensionDataObject: false,
                    preserveObjectReferences: false,
                    dataContractSurrogate: surrogate);

                // Reads the plain DataContract XML written by SerializeAsDataContract.
                using (var fileStream = new FileStream(fileName, FileMode.Open))
                    return (T)dataContractSerializer.ReadObject(fileStream);
            }
            catch (Exception)
            {
                throw;
            }

        }
    }
}
