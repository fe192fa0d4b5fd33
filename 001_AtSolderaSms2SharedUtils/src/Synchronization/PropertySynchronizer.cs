/*
 * Keeps properties in step by copying a source property's value onto a target property whenever
 * the source object raises PropertyChanged. Each PropSync overload builds a PropertySyncInfo from
 * lambda expressions, taking the owning object and the property name out of the expression tree.
 * It then registers the entry under its source object and copies the value once straight away.
 * Each source object gets one ObjectSync, which subscribes to PropertyChanged and runs the entries
 * for the changed property name. Dispose unsubscribes every ObjectSync and clears the registry,
 * and each PropSync returns this so calls can be chained.
 */
namespace At.Soldera.Sms2.Shared.Utils.Synchronization
{
    using At.Soldera.Sms2.Shared.Utils;
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics.Contracts;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Reflection;

    public class PropertySynchronizer : IDisposable
    {
        /// <summary>
        /// The key is the source object itself, compared through its own Equals and GetHashCode.
        /// </summary>
        private readonly IDictionary<INotifyPropertyChanged, ObjectSync> objectSyncDic = new Dictionary<INotifyPropertyChanged, ObjectSync>();

        public PropertySynchronizer PropSync<T>(Expression<Func<T>> sourceExpression, Expression<Func<T>> targetExpression, SyncMode mode = SyncMode.OneWay)
        {
            if (sourceExpression == null)
                throw new ArgumentNullException("sourceExpression");
            if (targetExpression == null)
                throw new ArgumentNullException("targetExpression");

            // A mode other than OneWay or TwoWay registers nothing.
            switch (mode)
            {
                case SyncMode.OneWay:
                    {
                        var syncInfo = new PropertySyncInfo<T, T>(sourceExpression, targetExpression);
                        AddSyncInfo(syncInfo);
                        syncInfo.Sync();
                    }
                    break;
                case SyncMode.TwoWay:
                    {
                        var syncInfoFirst = new PropertySyncInfo<T, T>(sourceExpression, targetExpression);
                        AddSyncInfo(syncInfoFirst);
                        syncInfoFirst.Sync();
                        // The reverse entry gets no initial copy, so the source value wins at the
                        // start. Two-way updates do not ping-pong, because Sync writes only when
                        // the values differ, and the echo back finds them equal.
                        var syncInfoSecond = new PropertySyncInfo<T, T>(targetExpression, sourceExpression);
                        AddSyncInfo(syncInfoSecond);
                    }
                    break;
            }

            return this;
        }

        /// <summary>
        /// Only the source has to raise change notifications; the target is written by reflection
        /// using targetPropertyName.
        /// </summary>
        public PropertySynchronizer PropSync<T>(Expression<Func<T>> sourceExpression, object targetObject, string targetPropertyName)
        {
            if (sourceExpression == null)
                throw new ArgumentNullException("sourceExpression");
            if (targetObject == null)
                throw new ArgumentNullException("targetObject");
            if (string.IsNullOrEmpty(targetPropertyName))
                throw new ArgumentNullException("targetPropertyName");

            var syncInfo = new PropertySyncInfo<T, T>(sourceExpression, targetObject, targetPropertyName);
            AddSyncInfo(syncInfo);
            syncInfo.Sync();

            return this;
        }

        /// <summary>
        /// convertFunc maps each source value into the target's type. targetRemovedAction receives
        /// the target value that was just replaced, for example to release it.
        /// </summary>
        public PropertySynchronizer PropSync<TSource, TTarget>(Expression<Func<TSource>> sourceExpression, Expression<Func<TTarget>> targetExpression, Func<TSource, TTarget> convertFunc, Action<TTarget> targetRemovedAction = null)
        {
            if (sourceExpression == null)
                throw new ArgumentNullException("sourceExpression");
            if (targetExpression == null)
                throw new ArgumentNullException("targetExpression");

            var syncInfo = new PropertySyncInfo<TSource, TTarget>(sourceExpression, targetExpression)
            {
                ConvertFunc = convertFunc,
                TargetRemovedAction = targetRemovedAction
            };
            AddSyncInfo(syncInfo);
            syncInfo.Sync();

            return this;
        }

        private void AddSyncInfo<TSource, TTarget>(PropertySyncInfo<TSource, TTarget> syncInfo)
        {
            // The source object must implement INotifyPropertyChanged, or this cast throws
            // InvalidCastException.
            var observableObject = (INotifyPropertyChanged)syncInfo.SourceObject;
            ObjectSync objectSync;
            if (objectSyncDic.TryGetValue(observableObject, out objectSync))
            {
                objectSync.Add(syncInfo);
            }
            else
            {
                // The ObjectSync constructor subscribes to the source's PropertyChanged event.
                objectSyncDic.Add(observableObject, new ObjectSync(observableObject, syncInfo));
            }
        }

        public void Dispose()
        {
            foreach (var objectSync in objectSyncDic)
                objectSync.Value.Dispose();
            objectSyncDic.Clear();
        }

        private interface IPropertySyncInfo
        {
            string SourcePropertyName { get; }

            void Sync();
        }

        /// <summary>
        /// Being a struct, this is copied when it is stored through the interface in ObjectSync's
        /// bag. ConvertFunc and TargetRemovedAction must therefore be set before AddSyncInfo; later
        /// changes to the local copy never reach the stored one.
        /// </summary>
        private struct PropertySyncInfo<TSource, TTarget> : IPropertySyncInfo
        {
            private readonly PropertyInfo targetPropertyInfo;
            private readonly PropertyInfo sourcePropertyInfo;

            public Func<TSource, TTarget> ConvertFunc { get; set; }
            public Action<TTarget> TargetRemovedAction { get; set; }

            /// <summary>
            /// The this() call is needed so the constructor may assign the struct's
            /// auto-properties.
            /// </summary>
            public PropertySyncInfo(Expression<Func<TSource>> sourceExpression, Expression<Func<TTarget>> targetExpression) : this()
            {
                SourceObject = GetObjectFromExpression(sourceExpression);
                TargetObject = GetObjectFromExpression(targetExpression);
                SourcePropertyName = GetPropertyName(sourceExpression);
                // Only public properties are found; a missing or non-public property leaves the
                // PropertyInfo null.
                sourcePropertyInfo = SourceObject.GetType().GetProperty(GetPropertyName(sourceExpression));
                targetPropertyInfo = TargetObject.GetType().GetProperty(GetPropertyName(targetExpression));
            }

            public PropertySyncInfo(Expression<Func<TSource>> sourceExpression, object targetObject, string targetPropertyName) : this()
            {
                SourceObject = GetObjectFromExpression(sourceExpression);
                TargetObject = targetObject;
                SourcePropertyName = GetPropertyName(sourceExpression);
                sourcePropertyInfo = SourceObject.GetType().GetProperty(GetPropertyName(sourceExpression));
                targetPropertyInfo = TargetObject.GetType().GetProperty(targetPropertyName);
            }

            public object TargetObject { get; private set; }

            public object SourceObject { get; private set; }

            public string SourcePropertyName { get; private set; }

            private static String GetPropertyName<T>(Expression<Func<T>> expr)
            {
                // The lambda body must be a member access such as () => obj.Prop; any other shape
                // throws InvalidCastException.
                return ((MemberExpression)expr.Body).Member.Name;
            }

            private static object GetObjectFromExpression<T>(Expression<Func<T>> expr)
            {

                var body = (MemberExpression)expr.Body;

                // () => this.Prop yields a Constant owner. () => local.Prop yields a field access
                // on the compiler closure constant, which is read below by reflection. A deeper
                // chain such as () => a.b.Prop fails the ConstantExpression cast.
                if (body.Expression.NodeType == ExpressionType.Constant)
                {
                    return ((ConstantExpression)body.Expression).Value;
                }
                else if (body.Expression.NodeType == ExpressionType.MemberAccess)
                {
                    var memberExp = (MemberExpression)body.Expression;
                    var outerClassValue = ((ConstantExpression)memberExp.Expression).Value;

                    var fieldInfo = outerClassValue.GetType().GetField(memberExp.Member.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                    if (fieldInfo != null)
                    {
                        return fieldInfo.GetValue(outerClassValue);
                    }
                    var propertyInfo = outerClassValue.GetType().GetProperty(memberExp.Member.Name);
                    if (propertyInfo != null)
                    {
                        return propertyInfo.GetValue(outerClassValue);
                    }
                    throw new InvalidOperationException(string.Format("no property for expr {0}", expr));
                }
                throw new ArgumentException("Expression could not be parsed");

            }

            public void Sync()
            {
                // The static Equals compares the boxed values, so equal value types or equal
                // strings count as unchanged.
                var sourceValue = sourcePropertyInfo.GetValue(SourceObject);
                // Without a converter, the source value is written to the target as it is.
                var convertedSourceValue = ConvertFunc != null ? (object)ConvertFunc((TSource)sourceValue) : sourceValue;

                var targetValue = (TTarget)targetPropertyInfo.GetValue(TargetObject);
                if (!Equals(convertedSourceValue, targetValue))
                {
                    targetPropertyInfo.SetValue(TargetObject, convertedSourceValue);
                    // The callback runs only after an actual replacement, and it receives the old
                    // target value.
                    if (TargetRemovedAction != null)
                        TargetRemovedAction(targetValue);
                }
            }
        }

        private class ObjectSync : IDisposable
        {
            private readonly INotifyPropertyChanged notifyPropertyChanged;
            /// <summary>
            /// Entries are grouped by source property name; the same property can hold several
            /// entries.
            /// </summary>
            private readonly ConcurrentDictionary<string, ConcurrentBag<IPropertySyncInfo>> propertySyncInfos;

            public ObjectSync(INotifyPropertyChanged notifyPropertyChanged, IPropertySyncInfo syncInfo)
            {
                this.propertySyncInfos = new ConcurrentDictionary<string, ConcurrentBag<IPropertySyncInfo>>();
                // The entry is added before subscribing, so the first notification already finds
                // it.
                Add(syncInfo);
                this.notifyPropertyChanged = notifyPropertyChanged;
                this.notifyPropertyChanged.PropertyChanged += OnPropertyChanged;
            }

            public void Add(IPropertySyncInfo propertySyncInfo)
            {
                var propName = propertySyncInfo.SourcePropertyName;
                var dict = this.propertySyncInfos.GetOrAdd(propName, s => new ConcurrentBag<IPropertySyncInfo>());
                dict.Add(propertySyncInfo);
            }

            private void OnPropertyChanged(object sender, PropertyChangedEventArgs eventArgs)
            {
                ConcurrentBag<IPropertySyncInfo> value = null;
                // a null or empty name tells that all properties changed
                var all = string.IsNullOrEmpty(eventArgs.PropertyName);
                if (!all && !this.propertySyncInfos.TryGetValue(eventArgs.PropertyName, out value))
                    return;

                // The entries are copied to an array first, so entries added while syncing do not
                // change this loop.
                foreach (var propertySyncInfo in all ? this.propertySyncInfos.Values.SelectMany(i => i).ToArray() : value.ToArray())
                    propertySyncInfo.Sync();
            }

            public void Dispose()
            {
                // Unsubscribing stops future syncs; entries already stored are left as they are.
                this.notifyPropertyChanged.PropertyChanged -= this.OnPropertyChanged;
            }
        }
    }
}
