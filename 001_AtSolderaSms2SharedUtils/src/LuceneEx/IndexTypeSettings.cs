/*
 * Holds the index configuration for one target type: field settings keyed by lowercased name, a
 * default sort order and a culture. A static registry maps type full names to these settings, and
 * the first registration for a name wins. The AddFieldInfo overloads and SetDuration-style setters
 * return the instance, so a configuration can be built in one fluent chain. Two private builders
 * derive settings either from attributes on the type or from a public static factory method found
 * in its assembly.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Diagnostics;

namespace At.Soldera.Sms2.Shared.Utils.LuceneEx
{
    [DataContract]
    [Serializable]
    public class IndexTypeSettings
    {
        /// <summary>
        /// Keys are type full names (namespace plus name, no assembly), as Add&lt;T&gt; and
        /// Get&lt;T&gt; produce them, while TargetTypeName holds the assembly-qualified name.
        /// </summary>
        public static readonly Dictionary<string, IndexTypeSettings> Settings = new Dictionary<string, IndexTypeSettings>();

        public IndexTypeSettings()
        {
            // Created here so that the AddFieldInfo calls can add without a null check.
            FieldInfos = new Dictionary<string, IndexFieldSettings>();
        }

        public IndexTypeSettings(Type targetType, CultureInfo culture = null)
            : this()
        {
            TargetType = targetType;
            // When no culture is given, de-AT is used.
            Culture = culture ?? new CultureInfo("de-AT");
        }

        /// <summary>
        /// The cast picks the culture overload, which then applies the default culture.
        /// </summary>
        public IndexTypeSettings(Type targetType, SortOrder sortOrder) : this(targetType, (CultureInfo)null)
        {
            DefaultSortOrder = sortOrder;
        }

        [DataMember(Order = 1)]
        public string TargetTypeName { get; set; }

        [DataMember(Order = 2)]
        public IDictionary<string, IndexFieldSettings> FieldInfos { get; set; }

        [DataMember(Order = 3)]
        public SortOrder DefaultSortOrder
        {
            get { return defaultSortOrder; }
            set { defaultSortOrder = value; }
        }
        private SortOrder defaultSortOrder;

        /// <summary>
        /// Has no DataMember, so it is not part of the data contract.
        /// </summary>
        public CultureInfo Culture { get; set; }

        public Type TargetType
        {
            get
            {
                return Type.GetType(TargetTypeName);
            }
            set
            {
                TargetTypeName = value.AssemblyQualifiedName;
            }
        }

        public static void Add<T>(IndexTypeSettings settings)
        {            
            Add(typeof(T).FullName, settings);
        }

        public static void Add(string targetTypeName, IndexTypeSettings settings)
        {
            // A second Add for the same name is ignored without error, so the settings registered
            // first stay in place.
            if (!Settings.ContainsKey(targetTypeName))
            {
                Settings.Add(targetTypeName, settings);
            }
        }

        public static IndexTypeSettings Get<T>()
        {
            return Get(typeof(T).FullName);
        }

        public static IndexTypeSettings Get(string targetTypeName)
        {
            IndexTypeSettings result = null;
            // An unregistered name yields null.
            Settings.TryGetValue(targetTypeName, out result);
            return result;
        }

        public IndexTypeSettings AddFieldInfo(IndexFieldSettings fieldInfo)
        {
            // Keys are lowercased, so "Title" is stored as "title", and the query builder looks up
            // ranges the same way; Dictionary.Add throws on a duplicate, including names that
            // differ only in case.
            FieldInfos.Add(fieldInfo.Name.ToLower(), fieldInfo);
            return this;
        }

        public IndexTypeSettings AddFieldInfo(string name, IndexSearchTypes searchType)
        {
            // The value type defaults to string, so the field gets string indexing, not the
            // numeric _range indexing.
            return AddFieldInfo(name, searchType, typeof(string));
        }

        public IndexTypeSettings AddFieldInfo(string name, IndexSearchTypes searchType, Type valueType)
        {
            FieldInfos.Add(name.ToLower(), new IndexFieldSettings(name, searchType, valueType));
            return this;
        }

        public IndexTypeSettings AddFieldInfo(string name, IndexSearchTypes searchType, Type valueType, string sqlExpression)
        {
            FieldInfos.Add(name.ToLower(), new IndexFieldSettings(name, searchType, valueType, sqlExpression));
            return this;
        }

        public IndexTypeSettings SetDefaultSortOrder(SortOrder sortOrder)
        {
            DefaultSortOrder = sortOrder;
            return this;
        }

        private static IndexTypeSettings GetFromAttributes(Type type)
        {
            var attributes = type.GetCustomAttributes(typeof(TypeIndexInfoAttribute), false);

            // More than one TypeIndexInfoAttribute would make SingleOrDefault throw; with none the
            // method returns null.
            var typeAttribute = attributes.SingleOrDefault() as TypeIndexInfoAttribute;
            if (typeAttribute != null)
            {
                // Only public instance properties with exactly one FieldIndexInfoAttribute count.
                var foundProperties = (from p in type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                                       where p.GetCustomAttributes(typeof(FieldIndexInfoAttribute), false).Count() == 1
                                       select p).ToList();

                // Returns null when the type has the attribute but no property qualifies.
                if (foundProperties.Any())
                {
                    var info = new IndexTypeSettings(type, Sorting.OrderBy(typeAttribute.DefaultSortOrder));
                    foreach (var property in foundProperties)
                    {
                        var fieldAttribute = property.GetCustomAttributes(typeof(FieldIndexInfoAttribute), false).First() as FieldIndexInfoAttribute;
                        if (fieldAttribute != null)
                        {
                            // The property's own type is recorded, so integer properties later get
                            // padded range fields.
                            info.AddFieldInfo(property.Name, fieldAttribute.SearchType, property.PropertyType, fieldAttribute.SqlExpression);
                        }
                    }
                    return info;
                }
                
            }
            return null;
        }

        private static IndexTypeSettings GetFromFactoryMethod(Type type)
        {
            // Scans every type in the target type's assembly except this class for public static
            // methods returning IndexTypeSettings.
            var methods = type.Assembly.GetTypes()
                .Where(i => i != typeof(IndexTypeSettings))
                .SelectMany(i => i.GetMethods(BindingFlags.Public | BindingFlags.Static))
                .Where(i => i.ReturnType == typeof(IndexTypeSettings));

            // The first method in enumeration order is used, whichever type it configures.
            var method = methods.FirstOrDefault();
            if (method != null)
            {
                try
                {
                    // Invoking with no arguments works only for parameterless methods; any
                    // exception, including a parameter count mismatch, is traced and null is
                    // returned.
                    return method.Invoke(null, null) as IndexTypeSettings;
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(ex.Message);
                }
            }

            return null;
        }
    }
}
