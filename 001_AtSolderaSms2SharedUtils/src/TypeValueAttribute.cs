/*
 * Attribute carrying a single Type, set by its constructor and read through TypeValue.
 */
namespace At.Soldera.Sms2.Shared.Utils
{
    using System;

    public class TypeValueAttribute : Attribute
    {
        public Type TypeValue { get; protected set; }

        public TypeValueAttribute(Type value)
        {
            TypeValue = value;
        }
    }
}
