#region Directives

using System;
using System.Diagnostics;
using System.Threading;

#endregion

namespace At.Soldera.Sms2.Shared.Utils.Flow
{
    /// <summary>
    /// Provides convenience methods for common error handling patterns.
    /// </summary>
    public static class FlowHelpers
    {
        /// <summary>
        /// Creates a <see cref="ExecResult"/> that contains the duration of the action.
        /// </summary>
        /// <param name="action">The action to invoke.</param>
        public static ExecResult Measured(Action action)
        {
            var sw = new Stopwatch();

            try
            {
                sw.Start();
                action();
            }
            finally
            {
                sw.Stop();
            }
            return new ExecResult(sw.Elapsed.TotalSeconds);
        }


        public static ExecResult<T> Measured<T>(Func<T> action)
        {
            var sw = new Stopwatch();
            T value;

            try
            {
                sw.Start();
                value = action();
            }
            finally
            {
                sw.Stop();
            }

            return new ExecResult<T>(value, sw.Elapsed.TotalSeconds);
        }

        /// <summary>
        /// Executes the supplied action, catching any thrown exceptions.
        /// </summary>
        /// <param name="action">The action to invoke.</param>
        /// <exception cref="ArgumentNullException"><paramref name="action"/> is null.</exception>
        public static void IgnoreException(Action action)
        {
            if (action == null)
                throw new ArgumentNullException("action");

            try
            {
                action();
            }
            catch {}
        }

        /// <summary>
        /// Executes the supplied action, attempting to handle any thrown exceptions via the supplied alternate action.
        /// </summary>
        /// <param name="action">The action to invoke.</param>
        /// <param name="onException">The action to invoke if an exception is thrown.</param>
        /// <exception cref="ArgumentNullException"><paramref name="action"/> or <paramref name="onException"/> is null.</exception>
        public static void IgnoreException(Action action, Action<Exception> onException)
        {
            if (action == null)
                throw new ArgumentNullException("action");
            if (onException == null)
                throw new ArgumentNullException("onException");

            try
            {
                action();
            }
            catch (Exception ex)
            {
                onException(ex);
            }
        }

        /// <summary>
        /// Executes the supplied action, tracing any exceptions that are thrown.
        /// </summary>
        /// <param name="name">The name of the action to display in the trace log.</param>
        /// <param name="action">The action to invoke.</param>
        /// <exception cref="ArgumentNullException"><paramref name="action"/> is null.</exception>
        public static void IgnoreException(string name, Action action)
        {
            if (action == null)
                throw new ArgumentNullException("action");

            try
            {
                action();
            }
            catch (Exception ex)
            {
                Trace.WriteLine(string.Format("Action \"{0}\" failed: {1}", name, ex.Message));
            }
        }

        /// <summary>
        /// Executes the supplied function, catching any thrown exceptions.
        /// </summary>
        /// <typeparam name="T">Type of the function result</typeparam>
        /// <param name="func">The function to invoke.</param>
        /// <exception cref="ArgumentNullException"><paramref name="func"/> is null.</exception>
        public static T IgnoreException<T>(Func<T> func)
        {
            if (func == null)
                throw new ArgumentNullException("func");

            try
            {
                return func();
            }
            catch
            {
                return default(T);
            }
        }

        /// <summary>
        /// Executes the supplied function, tracing any exceptions that are thrown.
        /// </summary>
        /// <typeparam name="T">Type of the function result</typeparam>
        /// <param name="name">The name of the function to display in the trace log.</param>
        /// <param name="func">The function to invoke.</param>
        /// <exception cref="ArgumentNullException"><paramref name="func"/> is null.</exception>
        public static T IgnoreException<T>(string name, Func<T> func)
        {
            if (func == null)
                throw new ArgumentNullException("func");

            try
            {
                return func();
            }
            catch (Exception ex)
            {
                Trace.WriteLine(string.Format("Func \"{0}\" failed: {1}", name, ex.Message));
                return default(T);
            }
        }

        /// <summary>
        /// Executes the supplied action, retrying on failure until some configured number of retries has been reached.
        /// </summary>
        /// <param name="name">The name of the action to display in the trace log.</param>
        /// <param name="action">The action to invoke.</param>
        /// <param name="wait">The number of milliseconds to wait before a retry attempt (default is 100).</param>
        /// <param name="count">The number of retries to attempt (default is 3).</param>
        /// <exception cref="ArgumentNullException"><paramref name="action"/> is null.</exception>
        public static bool Retry(string name, Action action, int wait = 100, int count = 3)
        {
            if (action == null)
                throw new ArgumentNullException("action");
            if (wait < 0)
                throw new ArgumentException("wait");
            if (count < 1)
                throw new ArgumentException("count");

            var success = false;
            for (var i = 0; i < count; i++)
            {
                try
                {
                    action();
                    success = true;
                    break;
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(string.Format("Action \"{0}\" failed on {1}. attempt:\r\n    {2}", name, i + 1,
                                                  ex.Message));
                    Thread.Sleep(wait);
                }
            }
            return success;
        }

        /// <summary>
        /// Executes the supplied function, retrying on failure until some configured number of retries has been reached.
        /// </summary>
        /// <typeparam name="T">The type of the function result.</typeparam>
        /// <param name="name">The name of the function to display in the trace log.</param>
        /// <param name="func">The function to invoke.</param>
        /// <param name="throwOnFail">Indicates whether or not an exception should be re-thrown if all attempts fail (default is false).</param>
        /// <param name="wait">The number of milliseconds to wait before a retry attempt (default is 100).</param>
        /// <param name="count">The number of retries to attempt (default is 3).</param>
        /// <exception cref="ArgumentNullException"><paramref name="func"/> is null.</exception>
        public static T Retry<T>(string name, Func<T> func, bool throwOnFail = false, int wait = 100, int count = 3)
        {
            if (func == null)
                throw new ArgumentNullException("func");
            if (wait < 0)
                throw new ArgumentException("wait");
            if (count < 1)
                throw new ArgumentException("count");

            Exception e = null;
            for (var i = 0; i < count; i++)
            {
                try
                {
                    var val = func();
                    e = null;
                    return val;
                }
                catch (Exception ex)
                {
                    e = ex;
                    Trace.WriteLine(string.Format("Func \"{0}\" failed on {1}. attempt:\r\n    {2}", name, i + 1, ex.Message));
                    Thread.Sleep(wait);
                }
            }
            if (throwOnFail && e != null)
                throw e;
            return default(T);
        }

        /// <summary>
        /// Disposes the target instance if it is not <c>null</c>.
        /// </summary>
        public static void DisposeOf<T>(this T target) where T : class, IDisposable
        {
            if (target != null)
                target.Dispose();
        }
    }
}
