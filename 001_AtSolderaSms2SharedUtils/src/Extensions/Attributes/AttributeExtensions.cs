/*
 * Reflection helpers that read attributes from classes and their properties. GetClassAttributes
 * takes the attributes declared directly on the type, then climbs the BaseType chain to add each
 * ancestor's own attributes, and pairs each one with the type that declares it in an
 * AttributedType. The property helpers share HasSingleAttribute as their test, so a property
 * carrying two or more instances of the attribute counts as not having it. The filter overloads
 * pass each qualifying property's attribute, read through GetAttribute, to the caller's predicate.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using At.Soldera.Sms2.Shared.Utils.Extensions.Sys;

namespace At.Soldera.Sms2.Shared.Utils.Extensions.Attributes
{
    /// <summary>
    /// Extensions for attribute access with classes, properties and fields
    /// </summary>
    public static class AttributeExtensions
    {
        /// <summary>
        /// Returns the data type of a class with a given type of attribute.
        /// </summary>
        /// <typeparam name="T">The type of the attribute.</typeparam>
        /// <param name="type">The class type to find the type attribute of.</param>
        /// <param name="inherited">if set to <c>true</c> the base classes are searched too.</param>
        /// <returns>The attributes found together with the class type declaring them.</returns>
        public static AttributedType<T>[] GetClassAttributes<T>(this Type type, bool inherited = true) where T : Attribute
        {
            // A null type yields null here, whereas the GetPropertiesWithAttribute overloads throw
            // ArgumentNullException for it.
            if (type == null)
            {
                return null;
            }

            Type attributeType = typeof(T);

            // Passing false limits each level to its own declarations, so the base types added
            // below contribute no duplicates and ClassType names the declaring level.
            AttributedType<T>[] attributes = type.GetCustomAttributes(attributeType, false)
                .Convert(o => new AttributedType<T>((T)o, type));

            if (!inherited)
            {
                return attributes;
            }

            List<AttributedType<T>> list = new List<AttributedType<T>>(attributes);
            // The loop stops once BaseType is null, after System.Object. For C deriving from B,
            // the result lists C's attributes first, then B's, then Object's.
            while ((type = type.BaseType) != null)
            {
                list.AddRange(type.GetCustomAttributes(attributeType, false)
                    .Convert(o => new AttributedType<T>((T)o, type)));
            }
            return list.ToArray();
        }


        /// <summary>
        /// Returns the data type of a property with a given type of attribute.
        /// </summary>
        /// <typeparam name="T">The type of the attribute.</typeparam>
        /// <param name="type">The class type whose properties are searched.</param>
        /// <returns>The properties having the attribute, with their attributes.</returns>
        public static Dictionary<PropertyInfo, T[]> GetPropertiesAttributes<T>(this Type type) where T : Attribute
        {
            if (type == null)
            {
                return null;
            }

            Type attributeType = typeof(T);

            Dictionary<PropertyInfo, T[]> dict = new Dictionary<PropertyInfo, T[]>();

            // Without binding flags, only public instance and static properties are searched.
            foreach (PropertyInfo info in type.GetProperties())
            {
                T[] attributes = Attribute.GetCustomAttributes(info, attributeType) as T[];
                // Properties that have none of the attribute are skipped, so every entry in the
                // result maps to at least one attribute.
                if (attributes.IsNotEmpty())
                {
                    dict.Add(info, attributes);
                }
            }
            return dict;
        }
    
        public static bool HasAttribute<T>(this PropertyInfo property) where T : Attribute
        {
            return property.GetCustomAttributes(true).OfType<T>().Any();
        }

        public static bool HasSingleAttribute<T>(this PropertyInfo property) where T : Attribute
        {
            // Exactly one match is needed; none, or two or more, gives false. OfType also matches
            // attributes derived from T.
            return property.GetCustomAttributes(true).OfType<T>().Count() == 1;
        }

        public static bool HasSinglePropertyWithAttribute<T>(this Type type) where T : Attribute
        {
            // True only when exactly one property on the type passes HasSingleAttribute.
            return type.GetProperties().Count(i => i.HasSingleAttribute<T>()) == 1;
        }

        public static PropertyInfo GetSinglePropertyWithAttribute<T>(this Type type) where T : Attribute
        {
            // SingleOrDefault returns null when no property qualifies and throws
            // InvalidOperationException when more than one does.
            return type.GetProperties().SingleOrDefault(p => p.HasSingleAttribute<T>());
        }
        public static PropertyInfo GetSinglePropertyWithAttribute<T>(this Type type, BindingFlags flags) where T : Attribute
        {
            return type.GetProperties(flags).SingleOrDefault(p => p.HasSingleAttribute<T>());
        }

        public static IEnumerable<PropertyInfo> GetPropertiesWithAttribute<T>(this Type type) where T : Attribute
        {
            if (type == null)
            {
                throw new ArgumentNullException("type");
            }
            // The null check runs at call time because the method is not an iterator; the Where
            // itself is evaluated lazily, each time the result is enumerated.
            return type.GetProperties().Where(p => p.HasSingleAttribute<T>());
        }
        public static IEnumerable<PropertyInfo> GetPropertiesWithAttribute<T>(this Type type, BindingFlags flags) where T : Attribute
        {
            if (type == null)
            {
                throw new ArgumentNullException("type");
            }
            return type.GetProperties(flags).Where(p => p.HasSingleAttribute<T>());
        }

        public static IEnumerable<PropertyInfo> GetPropertiesWithAttribute<T>(this Type type, Predicate<T> filter) where T : Attribute
        {
            if (type == null)
            {
                throw new ArgumentNullException("type");
            }
            if (filter == null)
            {
                throw new ArgumentNullException("filter");
            }
            // The predicate receives the property's attribute, read again through GetAttribute,
            // and decides whether the property is kept.
            return type.GetPropertiesWithAttribute<T>().Where((p => filter.Invoke(p.GetAttribute<T>())));
        }

        public static IEnumerable<PropertyInfo> GetPropertiesWithAttribute<T>(this Type type, BindingFlags flags, Predicate<T> filter) where T : Attribute
        {
            if (type == null)
            {
                throw new ArgumentNullException("type");
            }
            if (filter == null)
            {
                throw new ArgumentNullException("filter");
            }
            // Like the overload above, but the candidate properties come only from the given
            // binding flags.
            return type.GetPropertiesWithAttribute<T>(flags).Where((p => filter.Invoke(p.GetAttribute<T>())));
        }

        public static T GetAttribute<T>(this PropertyInfo propertyInfo, bool inherit = true) where T : Attribute
        {
            // SingleOrDefault yields null when the attribute is absent and throws when more than
            // one matching instance is found.
            return propertyInfo.GetCustomAttributes(typeof(T), inherit).SingleOrDefault() as T;
        }
    }
}
