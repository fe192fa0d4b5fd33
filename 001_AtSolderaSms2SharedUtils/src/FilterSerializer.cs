/*
 * Turns LINQ expression trees of delegate type T into XML strings and back into compiled
 * delegates. Both directions catch every exception, log it with the input, and return null or
 * default(T) instead of throwing. Callers must therefore treat a null result as failure. One
 * ExpressionSerializer instance is created per FilterSerializer and reused for both calls.
 */
using System;
using System.Linq.Expressions;
using System.Xml.Linq;

namespace At.Soldera.Sms2.Shared.Utils
{
    public class FilterSerializer<T>
    {
        private readonly ExpressionSerializer.ExpressionSerializer expressionSerializer;

        private static readonly log4net.ILog logger = log4net.LogManager.GetLogger("FilterSerializer");

        public FilterSerializer()
        {
            this.expressionSerializer = new ExpressionSerializer.ExpressionSerializer();
        }

        /// <summary>
        /// A null filter returns null without touching the serializer. The result is the XElement's
        /// text, so Deserialize can parse it again with XElement.Parse.
        /// </summary>
        public string Serialize(Expression<T> filter = null, object[] parameters = null)
        {
            try
            {
                return filter != null ? this.expressionSerializer.Serialize(filter).ToString() : null;
            }
            catch (Exception ex)
            {
                logger.ErrorFormat("Error while serializing Expression Filter: {0}\n{1}", filter, ex);
                return null;
            }
        }

        /// <summary>
        /// The string is parsed to XML, rebuilt as Expression&lt;T&gt; and compiled. For T =
        /// Func&lt;int,bool&gt; the result is a callable predicate. Null, malformed or incompatible
        /// input is logged and yields default(T), which is null for delegate types.
        /// </summary>
        public T Deserialize(string filter)
        {
            try
            {
                var helper = XElement.Parse(filter);
                var expression = this.expressionSerializer.Deserialize<T>(helper);
                return expression.Compile();
            }
            catch (Exception ex)
            {
                logger.ErrorFormat("Error while deserializing Expression Filter: {0}\n{1}", filter, ex);
                return default(T);
            }
        }
    }
}
