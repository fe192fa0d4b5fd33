/*
 * Class-level attribute that stores an optional array of field names, DefaultSortOrder, for a
 * type, without checking them.
 */
using System;


namespace At.Soldera.Sms2.Shared.Utils.LuceneEx
{
    [AttributeUsage(AttributeTargets.Class)]
    public class TypeIndexInfoAttribute : Attribute
    {
        public TypeIndexInfoAttribute()
        {
        }

        public TypeIndexInfoAttribute(string[] defaultSortOrder)
        {
            DefaultSortOrder = defaultSortOrder;
        }

        public string[] DefaultSortOrder { get; set; }
    }
}
