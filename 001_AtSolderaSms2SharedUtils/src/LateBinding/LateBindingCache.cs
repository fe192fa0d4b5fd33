namespace At.Soldera.Sms2.Shared.Utils.LateBinding
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// A cache for reflected late bindings.
    /// </summary>
    public class LateBindingCache
    {
        #region Singleton/Isolation

        private static readonly LateBindingCache instance;

        private readonly Dictionary<Type, LateBinding> cache;

        /// <summary>
        /// Initializes static members of the <see cref="LateBindingCache"/> class. 
        /// </summary>
        static LateBindingCache()
        {
            instance = new LateBindingCache();
        }

        private readonly object syncRoot = new object();

        /// <summary>
        /// Prevents a default instance of the <see cref="LateBindingCache" /> class from being created.
        /// </summary>
        private LateBindingCache()
        {
            this.cache = new Dictionary<Type, LateBinding>();
        }

        /// <summary>
        /// Gets the singleton instance
        /// </summary>
        /// <value>The instance.</value>
        public static LateBindingCache Instance
        {
            get
            {
                return instance;
            }
        }

        #endregion

        /// <summary>
        /// Gets the <see cref="LateBinding"/> having the specified type.
        /// </summary>
        public LateBinding this[Type key]
        {
            get
            {
                lock (this.syncRoot)
                {
                    LateBinding value = null;
                    if (!this.cache.TryGetValue(key, out value))
                    {
                        value = new LateBinding(key);
                        this.cache[key] = value;
                    }

                    return value;
                }
            }

            private set
            {
                this.cache[key] = value;
            }
        }

        /// <summary>
        /// Retrieves the <see cref="LateBoundGetter"/> for the specified type and name property.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="name">The name.</param>
        public static LateBoundGetter GetGetterDelegate(Type type, string name)
        {
            LateBinding binding = Instance[type];

            LateBoundGetter getter;
            return (binding != null && binding.PropertyGetters.TryGetValue(name, out getter)) ? getter : null;
        }

        /// <summary>
        /// Retrieves the <see cref="LateBoundGetter"/> for the specified type and name property.
        /// </summary>
        /// <typeparam name="T">The target type.</typeparam>
        /// <param name="name">The name.</param>
        public static LateBoundGetter GetGetterDelegate<T>(string name)
        {
            return GetGetterDelegate(typeof(T), name);
        }

        /// <summary>
        /// Retrieves the <see cref="LateBoundSetter"/> for the specified type and name property.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="name">The name.</param>
        public static LateBoundSetter GetSetterDelegate(Type type, string name)
        {
            LateBinding binding = Instance[type];

            LateBoundSetter setter;
            return (binding != null && binding.PropertySetters.TryGetValue(name, out setter)) ? setter : null;
        }

        /// <summary>
        /// Retrieves the <see cref="LateBoundSetter"/> for the specified type and name property.
        /// </summary>
        /// <typeparam name="T">The target type.</typeparam>
        /// <param name="name">The name.</param>
        public static LateBoundSetter GetSetterDelegate<T>(string name)
        {
            return GetSetterDelegate(typeof(T), name);
        }

        /// <summary>
        /// Retrieves the <see cref="DynamicMethodDelegate"/> for the specified type and method name.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="name">The name.</param>
        public static DynamicMethodDelegate GetMethodDelegate(Type type, string name)
        {
            LateBinding binding = Instance[type];
            Dictionary<string, DynamicMethodDelegate> methods;

            return (
                binding != null && 
                binding.MethodDelegates.TryGetValue(name, out methods) && 
                methods != null &&
                methods.Count == 1) ? methods.Values.First() : null;
        }

        /// <summary>
        /// Retrieves the <see cref="DynamicMethodDelegate"/> for the specified type and method name.
        /// </summary>
        /// <typeparam name="T">The target type.</typeparam>
        /// <param name="name">The name.</param>
        public static DynamicMethodDelegate GetMethodDelegate<T>(string name)
        {
            return GetMethodDelegate(typeof(T), name);
        }

        /// <summary>
        /// Retrieves the <see cref="DynamicMethodDelegate"/> for the specified type and method name.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="name">The name.</param>
        public static DynamicMethodDelegate GetStaticMethodDelegate(Type type, string name)
        {
            LateBinding binding = Instance[type];
            Dictionary<string, DynamicMethodDelegate> methods;

            return (binding != null && 
                binding.StaticMethodDelegates.TryGetValue(name, out methods) &&
                methods != null && 
                methods.Count == 1) ? methods.Values.First() : null;
        }

        /// <summary>
        /// Retrieves the <see cref="DynamicMethodDelegate"/> for the specified type and method name.
        /// </summary>
        /// <typeparam name="T">The target type.</typeparam>
        /// <param name="name">The name.</param>
        public static DynamicMethodDelegate GetStaticMethodDelegate<T>(string name)
        {
            return GetStaticMethodDelegate(typeof(T), name);
        }

        /// <summary>
        /// Gets the <see cref="LateBinding"/> having the specified key; value will be null if not found.
        /// </summary>
        public bool TryGetValue(Type key, out LateBinding value)
        {
            lock (this.syncRoot)
            {
                return this.cache.TryGetValue(key, out value);
            }
        }

        /// <summary>
        /// Gets the value of the specified property name from the specified target.
        /// </summary>
        public object GetProperty(object target, string name)
        {
            if (target == null)
            {
                throw new ArgumentNullException("target");
            }

            if (String.IsNullOrWhiteSpace(name))
            {
                throw new ArgumentNullException("name");
            }

            LateBinding type = Instance[target.GetType()];
            if (type != null)
            {
                var getter = type.PropertyGetters[name];
                if (getter != null)
                {
                    return getter(target);
                }

                throw new InvalidOperationException("The getter could not be found");   
            }

            throw new KeyNotFoundException(target.GetType().Name);
        }

        /// <summary>
        /// Gets the value of the specified property name from the specified target.
        /// </summary>
        public T GetProperty<T>(object target, string name)
        {
            return (T)GetProperty(target, name);
        }

        /// <summary>
        /// Sets a property with the specified property name, of the speciifed target with the specified values.
        /// </summary>
        public void SetProperty(object target, string name, params object[] parameters)
        {
            if (target == null)
            {
                throw new ArgumentNullException("target");
            }

            if (String.IsNullOrWhiteSpace(name))
            {
                throw new ArgumentNullException("name");
            }

            if (parameters == null || !parameters.Any())
            {
                throw new ArgumentException("parameters");
            }

            LateBinding type = Instance[target.GetType()];
            if (type != null)
            {
                var setter = type.PropertySetters[name];
                if (setter != null)
                {
                    setter(target, parameters);

                    return;
                }

                throw new InvalidOperationException("The setter could not be found");
            }

            throw new KeyNotFoundException(target.GetType().Name);
        }

        /// <summary>
        /// Calls the method with the specified name, on the specified target and with the specified arguments.
        /// </summary>
        public object Invoke(object target, string name, params object[] args)
        {
            if (target == null)
            {
                throw new ArgumentNullException("target");
            }

            if (String.IsNullOrWhiteSpace(name))
            {
                throw new ArgumentNullException("name");
            }

            if (args == null)
            {
                throw new ArgumentException("parameters");
            }

            LateBinding type = Instance[target.GetType()];
            if (type != null)
            {
                var methodsByName = type.MethodDelegates[name];
                if (methodsByName != null)
                {
                    // take the first
                    var method = methodsByName.FirstOrDefault();

                    return method.Value(target, args);
                }

                throw new InvalidOperationException("The specified method could not be found");
            }

            throw new KeyNotFoundException(target.GetType().Name);
        }

        /// <summary>
        /// Calls the method with the specified name, on the specified target and with the specified arguments.
        /// </summary>
        public T Invoke<T>(object target, string name, params object[] args)
        {
            return (T)Invoke(target, name, args);
        }

        /// <summary>
        /// Calls the static method with the specified name, on the specified target and with the specified arguments.
        /// </summary>
        public object InvokeStatic(Type targetType, string name, params object[] args)
        {
            if (targetType == null)
            {
                throw new ArgumentNullException("targetType");
            }

            if (String.IsNullOrWhiteSpace(name))
            {
                throw new ArgumentNullException("name");
            }

            if (args == null)
            {
                throw new ArgumentException("parameters");
            }

            LateBinding type = Instance[targetType];
            if (type != null)
            {
                var methodsByName = type.StaticMethodDelegates[name];
                if (methodsByName != null)
                {
                    // take the first
                    var method = methodsByName.FirstOrDefault();

                    return method.Value(null, args);
                }

                throw new InvalidOperationException("The specified method could not be found");
            }

            throw new KeyNotFoundException(targetType.Name);
        }

        /// <summary>
        /// Calls the static method with the specified name, on the specified target and with the specified arguments.
        /// </summary>
        public T InvokeStatic<T>(Type targetType, string name, params object[] args)
        {
            return (T)InvokeStatic(targetType, name, args);
        }
    }
}
