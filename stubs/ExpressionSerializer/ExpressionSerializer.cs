// Stand-in for the ExpressionSerializer library (not served by any registry): writes a LINQ
// expression tree to an XElement and reads it back, for the node kinds a filter lambda holds:
// lambdas, parameters, member access, constants, unary and binary operators, conversions,
// conditionals and method calls. A part that uses no parameter (a captured local, a new DateTime,
// an array) is written as the value it has. Types are written by assembly-qualified name.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Xml.Linq;

namespace ExpressionSerializer
{
    public class ExpressionSerializer
    {
        public XElement Serialize(Expression expression)
        {
            return Write(expression);
        }

        public Expression<T> Deserialize<T>(XElement xml)
        {
            return (Expression<T>)new Reader().Read(xml);
        }

        private static XElement Write(Expression e)
        {
            if (!(e is ConstantExpression) && !(e is LambdaExpression) && !new ParameterFinder().Finds(e))
            {
                e = Expression.Constant(Expression.Lambda(e).Compile().DynamicInvoke(), e.Type);
            }
            var x = new XElement(e.NodeType.ToString(), new XAttribute("Type", e.Type.AssemblyQualifiedName));
            switch (e)
            {
                case LambdaExpression l:
                    x.Add(new XElement("Parameters", l.Parameters.Select(Write)), new XElement("Body", Write(l.Body)));
                    break;
                case ParameterExpression p:
                    x.Add(new XAttribute("Name", p.Name ?? string.Empty));
                    break;
                case ConstantExpression c:
                    if (c.Value is Array array)
                    {
                        x.Add(array.Cast<object>().Select(item => new XElement("Item", TypeDescriptor.GetConverter(c.Type.GetElementType()).ConvertToInvariantString(item))));
                    }
                    else if (c.Value != null)
                    {
                        x.Add(new XAttribute("Value", TypeDescriptor.GetConverter(c.Type).ConvertToInvariantString(c.Value)));
                    }
                    break;
                case MemberExpression m:
                    x.Add(new XAttribute("Member", m.Member.Name), new XAttribute("DeclaringType", m.Member.DeclaringType.AssemblyQualifiedName));
                    if (m.Expression != null)
                    {
                        x.Add(Write(m.Expression));
                    }
                    break;
                case UnaryExpression u:
                    x.Add(Method(u.Method), Write(u.Operand));
                    break;
                case BinaryExpression b:
                    x.Add(Method(b.Method), Write(b.Left), Write(b.Right));
                    break;
                case ConditionalExpression c:
                    x.Add(Write(c.Test), Write(c.IfTrue), Write(c.IfFalse));
                    break;
                case MethodCallExpression call:
                    x.Add(Method(call.Method), new XElement("Object", call.Object == null ? null : Write(call.Object)),
                        new XElement("Arguments", call.Arguments.Select(Write)));
                    break;
                default:
                    // In this stub, any other node kind that still uses a parameter throws
                    // NotSupportedException, for example New, NewArray, MemberInit or Invoke. The
                    // ExpressionSerializer library writes those kinds as well.
                    throw new NotSupportedException("Expression node not supported: " + e.NodeType);
            }
            return x;
        }

        private static XElement Method(MethodInfo method)
        {
            if (method == null)
            {
                return null;
            }
            var definition = method.IsGenericMethod ? method.GetGenericMethodDefinition() : method;
            return new XElement("Method",
                new XAttribute("Name", method.Name),
                new XAttribute("DeclaringType", method.DeclaringType.AssemblyQualifiedName),
                new XAttribute("Signature", definition.ToString()),
                method.GetGenericArguments().Select(t => new XElement("GenericArgument", t.AssemblyQualifiedName)));
        }

        private sealed class ParameterFinder : ExpressionVisitor
        {
            private bool found;

            public bool Finds(Expression e)
            {
                Visit(e);
                return found;
            }

            protected override Expression VisitParameter(ParameterExpression node)
            {
                found = true;
                return node;
            }
        }

        private sealed class Reader
        {
            private readonly Dictionary<string, ParameterExpression> parameters = new Dictionary<string, ParameterExpression>();

            public Expression Read(XElement x)
            {
                var type = Type.GetType((string)x.Attribute("Type"), true);
                var nodeType = (ExpressionType)Enum.Parse(typeof(ExpressionType), x.Name.LocalName);
                var children = x.Elements().Where(c => c.Name != "Method").ToList();
                switch (nodeType)
                {
                    case ExpressionType.Lambda:
                        var lambdaParameters = x.Element("Parameters").Elements().Select(p => (ParameterExpression)Read(p)).ToList();
                        return Expression.Lambda(type, Read(x.Element("Body").Elements().Single()), lambdaParameters);
                    case ExpressionType.Parameter:
                        var name = (string)x.Attribute("Name");
                        var key = name + "|" + type.AssemblyQualifiedName;
                        if (!parameters.TryGetValue(key, out var parameter))
                        {
                            parameters[key] = parameter = Expression.Parameter(type, name);
                        }
                        return parameter;
                    case ExpressionType.Constant:
                        var value = x.Attribute("Value");
                        if (type.IsArray)
                        {
                            var converter = TypeDescriptor.GetConverter(type.GetElementType());
                            return Expression.NewArrayInit(type.GetElementType(), x.Elements("Item").Select(i => Expression.Constant(converter.ConvertFromInvariantString(i.Value), type.GetElementType())));
                        }
                        return Expression.Constant(value == null ? null : TypeDescriptor.GetConverter(type).ConvertFromInvariantString(value.Value), type);
                    case ExpressionType.MemberAccess:
                        var declaring = Type.GetType((string)x.Attribute("DeclaringType"), true);
                        var member = declaring.GetMember((string)x.Attribute("Member"),
                            BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static).First();
                        return Expression.MakeMemberAccess(children.Count == 0 ? null : Read(children[0]), member);
                    case ExpressionType.Conditional:
                        return Expression.Condition(Read(children[0]), Read(children[1]), Read(children[2]), type);
                    case ExpressionType.Call:
                        var target = x.Element("Object").Elements().SingleOrDefault();
                        return Expression.Call(target == null ? null : Read(target), ReadMethod(x.Element("Method")),
                            x.Element("Arguments").Elements().Select(Read));
                }
                var method = ReadMethod(x.Element("Method"));
                if (children.Count == 1)
                {
                    return Expression.MakeUnary(nodeType, Read(children[0]), type, method);
                }
                return Expression.MakeBinary(nodeType, Read(children[0]), Read(children[1]), false, method);
            }

            private static MethodInfo ReadMethod(XElement x)
            {
                if (x == null)
                {
                    return null;
                }
                var declaring = Type.GetType((string)x.Attribute("DeclaringType"), true);
                var signature = (string)x.Attribute("Signature");
                var method = declaring.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static)
                    .First(m => m.Name == (string)x.Attribute("Name") && m.ToString() == signature);
                var arguments = x.Elements("GenericArgument").Select(a => Type.GetType(a.Value, true)).ToArray();
                return arguments.Length == 0 ? method : method.MakeGenericMethod(arguments);
            }
        }
    }
}
