namespace At.Soldera.Sms2.Shared.Utils.Extensions
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Reflection;

    /// <summary>
    /// The type extensions.
    /// </summary>
    public static class TypeExtensions
    {
        /// <summary>
        /// The get property.
        /// </summary>
        /// <param name="type">
        /// Target to be searsed for.
        /// </param>
        /// <param name="property">
        /// The property.
        /// </param>
        /// <returns>
        /// The <see cref="PropertyInfo"/>.
        /// </returns>
        public static PropertyInfo GetProperty(this Type type, Expression<Func<object>> property)
        {
            var name = (property.Body as MemberExpression ?? (MemberExpression)((UnaryExpression)property.Body).Operand).Member.Name;
            return type.GetProperty(name);
        }

        public static IEnumerable<System.Type> GetDirectlyInheritedInterfaces(this System.Type type)
        {
            return type.GetInterfaces().Where(i => !type.GetInterfaces().Any(i2 => i2.GetInterfaces().Contains(i)));
        }
    }
}
