using System;

namespace At.Soldera.Sms2.Shared.Utils.Extensions.Attributes
{
    /// <summary>
    /// Type and associated attribute(s)
    /// </summary>
    /// <typeparam name="T">The type of the attribute.</typeparam>
    public struct AttributedType<T> where T : Attribute
    {
        public T Attribute;
        public Type ClassType;

        public AttributedType(T attribute, Type classType)
        {
            Attribute = attribute;
            ClassType = classType;
        }
    }
}
