/*
 * Declares a property attribute holding an order number, a required flag and an optional default
 * value. Every constructor chains to the (order, isRequired) constructor. A missing order is
 * stored as -1 and a missing required flag as false. DefaultValue stays null unless one of the two
 * constructors that take it is used.
 */
using System;

namespace At.Soldera.Sms2.Shared.Base
{
    [AttributeUsage(AttributeTargets.Property,
        AllowMultiple = false)]
    public class CustomProtoMemberAttribute : Attribute
    {
        public CustomProtoMemberAttribute()
            : this(-1, false)
        {
        }

        public CustomProtoMemberAttribute(int order)
            : this(order, false)
        {
        }

        public CustomProtoMemberAttribute(bool isRequired)
            : this(-1, isRequired)
        {
        }

        public CustomProtoMemberAttribute(int order, bool isRequired)
        {
            Order = order;
            IsRequired = isRequired;
        }

        /// <summary>
        /// Chains through the parameterless constructor, so Order is -1 and IsRequired is false
        /// next to the given default.
        /// </summary>
        public CustomProtoMemberAttribute(object defaultValue)
            : this()
        {
            DefaultValue = defaultValue;
        }

        public CustomProtoMemberAttribute(int order, bool isRequired, object defaultValue)
            : this(order, isRequired)
        {
            DefaultValue = defaultValue;
        }

        public int Order { get; set; }

        public bool IsRequired { get; set; }

        public object DefaultValue { get; set; }
    }
}
