/*
 * Describes one indexed field by its name, its search-type flags, its value type and an optional
 * SQL expression. The type is held as an assembly-qualified name string so that it serializes;
 * ValueType converts between that string and a Type.
 */
using System;
using System.Runtime.Serialization;

namespace At.Soldera.Sms2.Shared.Utils.LuceneEx
{
    [DataContract]
    [Serializable]
    public class IndexFieldSettings
    {
        public IndexFieldSettings()
        {
        }

        public IndexFieldSettings(string name, IndexSearchTypes searchType, Type valueType)
        {
            Name = name;
            SearchType = searchType;
            ValueType = valueType;
        }

        public IndexFieldSettings(string name, IndexSearchTypes searchType, Type valueType, string sqlExpression)
            : this(name, searchType, valueType)
        {
            SqlExpression = sqlExpression;
        }

        [DataMember(Order = 1)]
        public string Name { get; set; }

        [DataMember(Order = 2)]
        public IndexSearchTypes SearchType { get; set; }

        [DataMember(Order = 3)]
        public string ValueTypeName { get; set; }

        [DataMember(Order = 4)]
        public string SqlExpression { get; set; }

        public Type ValueType
        {
            get
            {
                // The type is resolved again from the stored name on each read, and the name is
                // assembly-qualified so types from other assemblies resolve too.
                return Type.GetType(ValueTypeName);
            }
            set
            {
                ValueTypeName = value.AssemblyQualifiedName;
            }
        }
    }
}
