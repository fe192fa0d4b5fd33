/*
 * Infers the .NET type that a serialized XML payload represents, reading it from a byte array or a
 * file and optionally decompressing it first. The stream is loaded into an XmlDocument. The root
 * element's name is joined with the last segment of its namespace URI to form a type name. A root
 * name starting with ArrayOf yields an array of the named element type. The name is resolved
 * against SerializationConfig.KnownTypes when that has items, and otherwise against the loadable
 * types of the current AppDomain.
 */
namespace At.Soldera.Sms2.Shared.Utils.Extensions.Serialization
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Xml;
    using At.Soldera.Sms2.Shared.Utils.Extensions.Sys;

    public static class XmlHelpers
    {
        /// <summary>
        /// Compact UTF-8 output with no declaration or indentation, where newlines in content are
        /// written as Environment.NewLine.
        /// </summary>
        internal static readonly XmlWriterSettings WriterSettings;

        /// <summary>
        /// Indented output with an XML declaration and the system default encoding, where newlines
        /// in content become character entities.
        /// </summary>
        internal static readonly XmlWriterSettings FormattedXml;

        internal static readonly XmlReaderSettings ReaderSettings;

        public static Type GetContractType(this byte[] data, CompressionType compression = CompressionType.None)
        {
            using (var stm = new MemoryStream(data))
                return stm.GetContractTypeInternal(compression);
        }

        public static Type GetContractType(this string fileName, CompressionType compression = CompressionType.None)
        {
            using (var stm = File.OpenRead(fileName))
                return stm.GetContractTypeInternal(compression);
        }
        
        static XmlHelpers()
        {
            ReaderSettings = new XmlReaderSettings
            {
                IgnoreProcessingInstructions = false,
            };

            WriterSettings = new XmlWriterSettings
            {
                Encoding = System.Text.Encoding.UTF8,
                Indent = false,
                NamespaceHandling = NamespaceHandling.OmitDuplicates,
                NewLineHandling = NewLineHandling.Replace,
                OmitXmlDeclaration = true,
                NewLineChars = Environment.NewLine
            };

            FormattedXml = new XmlWriterSettings
            {
                Encoding = System.Text.Encoding.Default,
                Indent = true,
                NamespaceHandling = NamespaceHandling.OmitDuplicates,
                NewLineHandling = NewLineHandling.Entitize,
                OmitXmlDeclaration = false
            };
        }

        private static Type GetContractTypeInternal(this Stream stream, CompressionType compression)
        {
            var doc = new XmlDocument();
            Type contractType = null;

            // Without compression the reader reads the caller's stream directly; otherwise the
            // decompression stream wraps it and is disposed along with the reader.
            if (compression == CompressionType.None)
            {
                using (var reader = XmlReader.Create(stream, ReaderSettings))
                {
                    doc.Load(reader);
                    contractType = doc.DocumentElement.ParseContractTypeInternal();
                }
            }
            else
            {
                using (var ds = stream.CreateDecompressionStream(compression))
                using (var reader = XmlReader.Create(ds, ReaderSettings))
                {
                    doc.Load(reader);
                    contractType = doc.DocumentElement.ParseContractTypeInternal();
                }
            }

            // Null means no type matched the derived name, since both resolution paths return null
            // instead of throwing.
            if (contractType == null)
                throw new InvalidOperationException("Cannot infer target type from namespace.");

            return contractType;
        }

        private static Type ParseContractTypeInternal(this XmlElement root)
        {
            var ns = root.NamespaceURI;
            // A namespace of a/b/Contracts gives Contracts; an empty namespace gives an empty
            // segment, so only the root name is used.
            var nsValue = ns.Split('/').Last();

            if (root.Name.StartsWith("ArrayOf"))
            {
                // For example, root ArrayOfOrder in namespace a/Contracts resolves Contracts.Order
                // and returns Order[].
                var typeName = root.Name.Replace("ArrayOf", string.Empty);
                var fqName = nsValue.IsNullOrEmpty() ? typeName : string.Format("{0}.{1}", nsValue, typeName);
                var type = GetTypeFromName(fqName);

                // If the element type is not found, null propagates to the caller's check.
                return type?.MakeArrayType();
            }

            var fqName2 = nsValue.IsNullOrEmpty() ? root.Name : string.Format("{0}.{1}", nsValue, root.Name);
            return GetTypeFromName(fqName2);
        }

        /// <summary>The types of an assembly; one with a dependency that can't be resolved gives those it can load.</summary>
        private static IEnumerable<Type> GetLoadableTypes(System.Reflection.Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (System.Reflection.ReflectionTypeLoadException ex)
            {
                return ex.Types.Where(t => t != null);
            }
        }

        private static Type GetTypeFromName(string name)
        {
            // A non-empty KnownTypes list is the only place searched, so a miss there returns null
            // without scanning assemblies; a full-name match is tried before a simple-name match.
            if (SerializationConfig.KnownTypes.HasItems())
            {
                Type possibleType = SerializationConfig.KnownTypes.FirstOrDefault(i => i.FullName == name);
                if (possibleType != null) return possibleType;
                possibleType = SerializationConfig.KnownTypes.FirstOrDefault(i => i.Name == name);
                return possibleType;
            }

            // A full-name match anywhere in the AppDomain wins over any simple-name match, and
            // among duplicates the first assembly in enumeration order is used.
            Type possibleTypeInCurrentAssemblies = (from a in AppDomain.CurrentDomain.GetAssemblies() from i in GetLoadableTypes(a) where i.FullName == name select i).FirstOrDefault();
            if (possibleTypeInCurrentAssemblies != null) return possibleTypeInCurrentAssemblies;

            Type possibleTypeByFqName = (from a in AppDomain.CurrentDomain.GetAssemblies() from i in GetLoadableTypes(a) where i.Name == name select i).FirstOrDefault();
            if (possibleTypeByFqName != null) return possibleTypeByFqName;

            return null;
        }
    }
}
