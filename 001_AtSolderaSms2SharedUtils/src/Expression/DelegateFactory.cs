/*
 * Builds late-bound delegates for methods and property accessors from compiled expression trees,
 * so that LateBinding calls them by name without reflection on each call. A method that a compiled
 * expression can't call (generic, by-ref or pointer parameters) is called through reflection.
 */
using System.Linq;
using System.Reflection;
using At.Soldera.Sms2.Shared.Utils.LateBinding;
using Expr = System.Linq.Expressions.Expression;

namespace At.Soldera.Sms2.Shared.Utils.Expression
{
    public static class DelegateFactory
    {
        /// <summary>A delegate that calls the method on the instance (ignored for a static method) with the arguments.</summary>
        public static DynamicMethodDelegate CreateMethodDelegate(MethodInfo method)
        {
            if (method.ContainsGenericParameters || method.ReturnType.IsByRef || method.ReturnType.IsPointer
                || method.GetParameters().Any(p => p.ParameterType.IsByRef || p.ParameterType.IsPointer))
            {
                return (instance, arguments) => method.Invoke(instance, arguments);
            }
            var instance = Expr.Parameter(typeof(object), "instance");
            var arguments = Expr.Parameter(typeof(object[]), "arguments");
            var parameters = method.GetParameters()
                .Select((p, i) => Expr.Convert(Expr.ArrayIndex(arguments, Expr.Constant(i)), p.ParameterType));
            var call = Expr.Call(method.IsStatic ? null : Expr.Convert(instance, method.DeclaringType), method, parameters);
            var body = method.ReturnType == typeof(void)
                ? (Expr)Expr.Block(call, Expr.Constant(null))
                : Expr.Convert(call, typeof(object));
            return Expr.Lambda<DynamicMethodDelegate>(body, instance, arguments).Compile();
        }

        public static LateBoundGetter CreateGetter(MethodInfo getMethod)
        {
            var call = CreateMethodDelegate(getMethod);
            return (instance, arguments) => call(instance, arguments);
        }

        public static LateBoundSetter CreateSetter(MethodInfo setMethod)
        {
            var call = CreateMethodDelegate(setMethod);
            return (instance, arguments) => call(instance, arguments);
        }
    }
}
