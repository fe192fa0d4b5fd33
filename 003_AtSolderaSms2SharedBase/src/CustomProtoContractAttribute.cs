/*
 * Declares an attribute for classes and structs that carries one flag, OrderedMembers. The flag is
 * false unless the constructor is given true.
 */
using System;

namespace At.Soldera.Sms2.Shared.Base
{
    [AttributeUsage(AttributeTargets.Class |
                    AttributeTargets.Struct,
        AllowMultiple = false)]
    public class CustomProtoContractAttribute : Attribute
    {
        public CustomProtoContractAttribute()
            : this(false)
        {
        }

        public CustomProtoContractAttribute(bool orderedMembers)
        {
            OrderedMembers = orderedMembers;
        }

        public bool OrderedMembers { get; set; }
    }
}
