using System;

namespace At.Soldera.Sms2.Shared.Utils.Extensions
{
    public static class NullableExtensions
    {
        /// <summary>
        ///     If type is nullable return underlying type, otherwise return original type.
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        /// <see cref="http://stackoverflow.com/questions/3418937/how-does-nullable-t-get-converted-back-to-base-type-t-by-the-clr"/>
        public static Type TryGetUnderlyingType(this Type type)
        {
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Nullable<>))
            {
                return Nullable.GetUnderlyingType(type);
            }

            return type;
        }
    }
}
