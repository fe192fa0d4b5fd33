/*
 * Logs each call that passes through a Unity interception pipeline. Before the call it writes the
 * method name and its arguments, then hands control to the next behavior. Afterwards it logs
 * either the exception message or the runtime type name of the return value. All messages go at
 * Info level to a log4net logger named after the method's declaring type.
 */
namespace At.Soldera.Sms2.Shared.Utils.Unity.Interceptors
{
    using log4net;
    using Microsoft.Practices.Unity.InterceptionExtension;
    using ServiceStack.Common;
    using ServiceStack.Common.Extensions;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using ServiceStack.Text;

    public class LoggingInterceptionBehavior : IInterceptionBehavior
    {
        #region Public Methods and Operators

        public IMethodReturn Invoke(IMethodInvocation input, GetNextInterceptionBehaviorDelegate getNext)
        {
            var logger = LogManager.GetLogger(input.MethodBase.DeclaringType);

            logger.InfoFormatFast("INVOKE Method {0}({1})", input.MethodBase.Name, Aggregate(input));

            // Runs the rest of the pipeline and the target. A failure comes back in
            // result.Exception, and the result is returned to the caller unchanged either way.
            var result = getNext()(input, getNext);

            if (result.Exception != null)
            {
                logger.InfoFormatFast("EXCEPTION Method {0}({1}) Exception: {2}", input.MethodBase.Name, Aggregate(input), result.Exception.Message);
            }
            else
            {
                logger.InfoFormatFast("RETURN Method {0}({1}) returned {2}", input.MethodBase.Name, Aggregate(input), result.ReturnValue == null ? null : result.ReturnValue.GetType().Name);
            }

            return result;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Joins the arguments into one comma-separated string using Convert.ToString. With no
        /// arguments it returns an empty string, because Aggregate would throw on an empty list.
        /// For the arguments 1 and "a" the result is "1, a". A single argument is returned as the
        /// object itself.
        /// </summary>
        private static object Aggregate(IMethodInvocation input)
        {
            var items = input.Inputs.ToList<object>();
            if (items.Count == 0)
            {
                return string.Empty;
            }

            return items.Aggregate((a, b) => Convert.ToString(a) + ", " + Convert.ToString(b));
        }

        public IEnumerable<Type> GetRequiredInterfaces()
        {
            return Type.EmptyTypes;
        }

        #endregion

        #region Properties

        public bool WillExecute
        {
            get
            {
                return true;
            }
        }

        #endregion
    }
}
