/*
 * Helpers on sequences, types, dispatchers, property-change events and assemblies used by the
 * files of this namespace and those that import it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Windows.Threading;

namespace At.Soldera.Sms2.Shared.Utils.Extensions
{
    public static class EnumerableExtensions
    {
        /// <summary>True when the sequence is not null and holds at least one item.</summary>
        public static bool HasItems<T>(this IEnumerable<T> items)
        {
            return items != null && items.Any();
        }

        public static void ForAll<T>(this IEnumerable<T> items, Action<T> action)
        {
            foreach (var item in items)
            {
                action(item);
            }
        }

        public static int GetLength<T>(this ICollection<T> items)
        {
            return items == null ? 0 : items.Count;
        }

        /// <summary>The candidates whose direct base type is this type.</summary>
        public static Type[] GetSubClasses(this Type type, Type[] candidates)
        {
            return candidates.Where(candidate => candidate.BaseType == type).ToArray();
        }

        /// <summary>Runs the action at once on the dispatcher's thread, else through the dispatcher, and waits for it.</summary>
        public static void InvokeIfRequired(this Dispatcher dispatcher, Action action)
        {
            if (dispatcher.CheckAccess())
            {
                action();
            }
            else
            {
                // BeginInvoke and a wait, as Mono's WindowsBase lacks Invoke(Action); an exception is
                // handed back to the caller as Invoke does.
                Exception error = null;
                using (var done = new System.Threading.ManualResetEventSlim())
                {
                    dispatcher.BeginInvoke(DispatcherPriority.Send, (Action)(() =>
                    {
                        try
                        {
                            action();
                        }
                        catch (Exception exc)
                        {
                            error = exc;
                        }
                        finally
                        {
                            done.Set();
                        }
                    }));
                    done.Wait();
                }
                if (error != null)
                {
                    System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(error).Throw();
                }
            }
        }

        public static void Raise(this PropertyChangedEventHandler handler, object sender, string propertyName)
        {
            if (handler != null)
            {
                handler(sender, new PropertyChangedEventArgs(propertyName));
            }
        }

        public static void Raise<T>(this PropertyChangedEventHandler handler, object sender, Expression<Func<T>> property)
        {
            handler.Raise(sender, property.ToName());
        }

        /// <summary>The name of the member that the expression reads.</summary>
        public static string ToName<T>(this Expression<Func<T>> property)
        {
            var body = property.Body is UnaryExpression unary ? unary.Operand : property.Body;
            return ((MemberExpression)body).Member.Name;
        }
    }

    public static class ReflectionExtensions
    {
        /// <summary>The entry assembly of the process, or the calling assembly where there is none.</summary>
        public static Assembly GetEntryAssembly(object caller)
        {
            return Assembly.GetEntryAssembly() ?? (caller == null ? Assembly.GetCallingAssembly() : caller.GetType().Assembly);
        }
    }
}
