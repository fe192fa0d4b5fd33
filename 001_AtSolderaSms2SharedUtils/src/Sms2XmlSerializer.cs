using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

using At.Soldera.Sms2.Shared.Base;

using log4net;

namespace At.Soldera.Sms2.Shared.Utils {

    /// <summary>
    ///     Helper class for XML serialization and descrialization of objects.
    /// </summary>
    /// <date>2013-09-26 17:02:31.613</date>
    public class Sms2XmlSerializer {
        public static readonly HashSet<string> BuiltInTypes = new HashSet<string> {
            "boolean",
            "unsignedInt",
            "unsignedLong",
            "float",
            "dateTime",
            "long",
            "decimal",
            "double",
            "guid",
            "unsignedShort",
            "char",
            "int",
            "byte",
            "base64Binary",
            "unsignedByte",
            "short",
            "string"
        };

        public static readonly Dictionary<Type, string> CSharpTypeToAlias = new Dictionary<Type, string> {
            { typeof(bool), "boolean" },
            { typeof(uint), "unsignedInt" },
            { typeof(ulong), "unsignedLong" },
            { typeof(float), "float" },
            { typeof(DateTime), "dateTime" },
            { typeof(DateTimeWithTimeZoneInfo), "dateTimeWithTimeZoneInfo" },
            { typeof(long), "long" },
            { typeof(decimal), "decimal" },
            { typeof(double), "double" },
            { typeof(Guid), "guid" },
            { typeof(UInt16), "unsignedShort" },
            { typeof(char), "char" },
            { typeof(int), "int" },
            { typeof(byte), "byte" },
            { typeof(Int16), "short" },
            { typeof(string), "string" },
        };
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private static readonly int MAX_ENTRIES = 1000;

        private static readonly Hashtable Serializers = new Hashtable();


        /** <summary>
           Takes the given object and produces an XML string
         </summary>

      **/

        public static string Serialize(object obj) {
            XmlSerializerNamespaces nameSpaces = new XmlSerializerNamespaces();
            nameSpaces.Add(string.Empty, string.Empty);

            XmlSerializer ser = new XmlSerializer(obj.GetType());
            StringBuilder sb = new StringBuilder();
            XmlWriterSettings settings = new XmlWriterSettings {
                OmitXmlDeclaration = true,
                Indent = true,
                Encoding = Encoding.UTF8
            };
            XmlWriter writer = XmlWriter.Create(sb, settings);
            ser.Serialize(writer, obj, nameSpaces);
            writer.Close();

            string stringOutput = sb.ToString();
            stringOutput = "<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n" + stringOutput;
            return stringOutput;
        }

        /** <summary>
           Takes the given XML string and produces an object of the type of the given object
         </summary>

      **/

        public static object Deserialize(string xml, object obj) {
            XmlSerializer ser = GetSer(obj.GetType());

            StringReader sr = new StringReader(xml);
            XmlTextReader reader = new XmlTextReader(sr);
            reader.XmlResolver = null;

            obj = ser.Deserialize(reader);

            reader.Close();
            sr.Close();
            return obj;
        }

        public static object DeserializeByType(string xml, Type type) {
            XmlSerializer ser = GetSer(type);

            StringReader stringReader = new StringReader(xml);
            XmlTextReader reader = new XmlTextReader(stringReader);
            reader.XmlResolver = null;

            object obj = ser.Deserialize(reader);

            reader.Close();
            stringReader.Close();

            return obj;
        }

        /// <summary>
        /// Try to deserialize xml string into an object of given type.
        /// </summary>
        /// <remarks>
        /// Will not throw an exception when type mapping fails but will instead 
        /// simply give you the default value passed into the method. 
        /// </remarks>
        /// <typeparam name="T">Type to deserialize xml string to on success</typeparam>
        /// <param name="xml">xml to deserialize</param>
        /// <param name="defaultValue">value which will be returned if deserialization fails</param>
        /// <param name="obj">the value to give back on success</param>
        /// <returns>true if deserialization was successful, otherwise false</returns>
        public static bool TryDeserialize<T>(string xml, T defaultValue, out T obj) {
            try {
                obj = (T)DeserializeByType(xml, typeof(T));
                return true;
            }
            catch {
                obj = defaultValue;
                return false;
            }
        }

        protected static XmlSerializer GetSer(Type t) {
            lock (Serializers) {
                object serObj = Serializers[t];
                if (serObj == null) {
                    if (Serializers.Count > MAX_ENTRIES) {
                        if (Log.IsDebugEnabled) {
                            Log.Debug($"Cleared Serializer Table after max entries ({MAX_ENTRIES}) was reached.");
                        }
                        Serializers.Clear();
                    }
                    XmlSerializer ser = new XmlSerializer(t);
                    Serializers.Add(t, ser);
                    return ser;
                }
                return serObj as XmlSerializer;
            }
        }
    }

    public class XmlSerializer<T> : Sms2XmlSerializer {


        /// <summary>
        /// Deserialize a specific xml string into the given type
        /// </summary>
        /// <param name="xml">
        /// </param>
        /// <returns>
        /// the deserialized obj
        /// </returns>
        public static T Deserialize(string xml) {
            XmlSerializer ser = GetSer(typeof(T));

            StringReader stringReader = new StringReader(xml);
            XmlTextReader reader = new XmlTextReader(stringReader);
            reader.XmlResolver = null;

            T obj = (T)ser.Deserialize(reader);

            reader.Close();
            stringReader.Close();

            return obj;
        }

    }

}
