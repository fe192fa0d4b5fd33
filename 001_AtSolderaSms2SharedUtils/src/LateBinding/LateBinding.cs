/*
 * Builds, for one target type, lookup tables of its public instance properties and its public
 * instance and static methods, and turns each entry into a delegate through DelegateFactory so
 * callers can get, set and invoke members by name. The constructor runs Init at once. Init first
 * fills the PropertyInfo and MethodInfo dictionaries, then derives every delegate dictionary from
 * them, so each delegate map has the same keys as its source. Methods are reached in two steps:
 * first by plain name, then by a signature key that tells overloads apart.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Collections.Concurrent;
using At.Soldera.Sms2.Shared.Utils.Expression;

namespace At.Soldera.Sms2.Shared.Utils.LateBinding
{
    public class LateBinding : ILateBindingContainer
    {
        private static readonly BindingFlags InstancePublicGet       = BindingFlags.Public | BindingFlags.Instance | BindingFlags.FlattenHierarchy | BindingFlags.GetProperty;
        private static readonly BindingFlags InstancePublicSet       = BindingFlags.Public | BindingFlags.Instance | BindingFlags.FlattenHierarchy | BindingFlags.SetProperty;
        /// <summary>
        /// Asks for both get and set properties; Init then keeps only those that have both a public
        /// getter and a public setter.
        /// </summary>
        private static readonly BindingFlags InstancePublicGetSet    = InstancePublicGet | BindingFlags.SetProperty | BindingFlags.FlattenHierarchy;
        private static readonly BindingFlags InstancePublicInvoke    = BindingFlags.Public | BindingFlags.Instance | BindingFlags.FlattenHierarchy | BindingFlags.InvokeMethod;
        private static readonly BindingFlags StaticPublicInvoke      = BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy | BindingFlags.InvokeMethod;

        public LateBinding(Type targetType)
        {
            Init(targetType);
        }

        public Type TargetType
        {
            get; private set;
        }

        public Dictionary<string, PropertyInfo> ReadWriteProperties
        {
            get; private set;
        }

        public Dictionary<string, PropertyInfo> ReadableProperties
        {
            get; private set;
        }

        public Dictionary<string, PropertyInfo> WritableProperties
        {
            get; private set;
        }

        public Dictionary<string, Dictionary<string, MethodInfo>> Methods
        {
            get; private set;
        }

        public Dictionary<string, Dictionary<string, MethodInfo>> StaticMethods
        {
            get; private set;
        }

        public Dictionary<string, LateBoundGetter> PropertyGetters
        {
            get; private set;
        }

        public Dictionary<string, LateBoundSetter> PropertySetters
        {
            get; private set;
        }

        public Dictionary<string, Dictionary<string, DynamicMethodDelegate>> MethodDelegates
        {
            get; private set;
        }

        public Dictionary<string, Dictionary<string, DynamicMethodDelegate>> StaticMethodDelegates
        {
            get; private set;
        }

        private void Init(Type targetType)
        {
            if (targetType == null)
            {
                throw new ArgumentNullException("targetType");
            }

            TargetType = targetType;

            // A name can come back more than once when a derived type hides a base property with
            // new. Grouping by name and keeping the first result stops ToDictionary from throwing
            // on the duplicate key. GetGetMethod and GetSetMethod return only public accessors, so
            // a property with a private setter is dropped here even though CanWrite is true.
            ReadWriteProperties = TargetType.GetProperties(InstancePublicGetSet)
                .Where(p =>
                    p.CanRead
                    && p.CanWrite
                    && p.GetGetMethod() != null
                    && p.GetSetMethod() != null
                ).GroupBy(p => p.Name).ToDictionary(g => g.Key, g => g.First());

            ReadableProperties = TargetType.GetProperties(InstancePublicGet)
                .Where(p =>
                    p.CanRead
                    && p.GetGetMethod() != null
                ).GroupBy(p => p.Name).ToDictionary(g => g.Key, g => g.First());

            WritableProperties = TargetType.GetProperties(InstancePublicSet)
                .Where(p =>
                    p.CanWrite
                    && p.GetSetMethod() != null
                ).GroupBy(p => p.Name).ToDictionary(g => g.Key, g => g.First());

            // The method maps must exist before the delegate maps below, which are projections of
            // them with the same outer and inner keys.
            Methods = GetMethodDict(InstancePublicInvoke);
            StaticMethods = GetMethodDict(StaticPublicInvoke);

            MethodDelegates = Methods.ToDictionary(i => i.Key, i => i.Value.ToDictionary(v => v.Key, v => DelegateFactory.CreateMethodDelegate(v.Value)));

            StaticMethodDelegates = StaticMethods.ToDictionary(i => i.Key, i => i.Value.ToDictionary(v => v.Key, v => DelegateFactory.CreateMethodDelegate(v.Value)));

            // Getters come from ReadableProperties and setters from WritableProperties, so a
            // read-only property gets a getter but no setter, and ReadWriteProperties gets no
            // delegates of its own.
            PropertyGetters = ReadableProperties.ToDictionary(p => p.Key, p => DelegateFactory.CreateGetter(p.Value.GetGetMethod()));
            PropertySetters = WritableProperties.ToDictionary(p => p.Key, p => DelegateFactory.CreateSetter(p.Value.GetSetMethod()));
        }

        /// <summary>
        /// Groups methods by name and, within a name, keys each overload as
        /// Name&lt;GenericArgs&gt;(ParamTypeNames). For example, Foo(int, string) becomes
        /// Foo(Int32,String) and a generic Bar&lt;T&gt;(T value) becomes Bar&lt;T&gt;(T). Only
        /// short type names are used, so two overloads whose parameter types share a short name but
        /// differ by namespace produce the same key, and ToDictionary throws ArgumentException.
        /// </summary>
        private Dictionary<string, Dictionary<string, MethodInfo>> GetMethodDict(BindingFlags flags)
        {
            // The name-prefix filter removes property accessors, but it also removes any ordinary
            // method whose name starts with get_ or set_.
            return TargetType
                   .GetMethods(flags)
                   .Where(m => !m.Name.StartsWith("get_") && !m.Name.StartsWith("set_"))
                   .GroupBy(m => m.Name, m => m)
                   .ToDictionary(
                        m => m.Key,
                        m => m
                            .Select((i, c) =>
                                new
                                {
                                    Index = string.Join(",", i.GetParameters().Select(p => p.ParameterType.Name)),
                                    Generic = string.Join(",", i.GetGenericArguments().Where(x => true)),
                                    Method = i
                                }
                            )
                            .Select(i => new
                            {
                                Index = i.Index,
                                Generic = string.IsNullOrWhiteSpace(i.Generic) ? "" : $"<{i.Generic}>",
                                Method = i.Method
                            })
                            .ToDictionary(
                                i => $"{i.Method.Name}{i.Generic}({i.Index})",
                                i => i.Method
                            )
                    );
        }
    }
}
