/*
 * Extra levels and checked writes on log4net's ILog: Trace and Notice write at log4net's levels of
 * those names; the *Fast methods write only when the level is enabled, so arguments are not
 * formatted for nothing.
 */
using System;
using log4net.Core;

namespace log4net
{
    /// <summary>
    /// Placed in log4net's own namespace, so these extensions are visible wherever log4net is
    /// imported.
    /// </summary>
    public static class Log4NetExtensions
    {
        public static void Trace(this ILog log, object message, Exception exception = null)
        {
            // The level is not checked here; the logger filters it. Passing this class as the
            // boundary type keeps log4net's caller location pointing past this wrapper at the
            // calling code.
            log.Logger.Log(typeof(Log4NetExtensions), Level.Trace, message, exception);
        }

        public static void TraceFormat(this ILog log, string format, params object[] args)
        {
            // Checked before string.Format, so the arguments are formatted only when Trace is
            // enabled.
            if (log.Logger.IsEnabledFor(Level.Trace))
            {
                log.Trace(string.Format(format, args));
            }
        }

        public static void TraceFast(this ILog log, object message)
        {
            if (log.Logger.IsEnabledFor(Level.Trace))
            {
                log.Trace(message);
            }
        }

        public static void TraceFormatFast(this ILog log, string format, params object[] args)
        {
            // Forwards only; TraceFormat already checks the level.
            log.TraceFormat(format, args);
        }

        public static void NoticeFormat(this ILog log, string format, params object[] args)
        {
            if (log.Logger.IsEnabledFor(Level.Notice))
            {
                // ILog has no Notice method, so the write goes straight through the logger, with
                // no exception attached.
                log.Logger.Log(typeof(Log4NetExtensions), Level.Notice, string.Format(format, args), null);
            }
        }

        public static void DebugFast(this ILog log, object message, Exception exception = null)
        {
            // A null exception writes the message alone; the Info and Warn forms below follow the
            // same pattern.
            if (log.IsDebugEnabled)
            {
                log.Debug(message, exception);
            }
        }

        public static void DebugFormatFast(this ILog log, string format, params object[] args)
        {
            // The check comes first, so a disabled level costs only a flag read and no formatting.
            if (log.IsDebugEnabled)
            {
                log.DebugFormat(format, args);
            }
        }

        public static void InfoFast(this ILog log, object message)
        {
            if (log.IsInfoEnabled)
            {
                log.Info(message);
            }
        }

        public static void InfoFormatFast(this ILog log, string format, params object[] args)
        {
            if (log.IsInfoEnabled)
            {
                log.InfoFormat(format, args);
            }
        }

        public static void WarnFast(this ILog log, object message, Exception exception = null)
        {
            if (log.IsWarnEnabled)
            {
                log.Warn(message, exception);
            }
        }

        public static void WarnFormatFast(this ILog log, string format, params object[] args)
        {
            if (log.IsWarnEnabled)
            {
                log.WarnFormat(format, args);
            }
        }

        /// <summary>
        /// Unlike WarnFast, the exception parameter has no default and must be passed, though null
        /// is accepted.
        /// </summary>
        public static void ErrorFast(this ILog log, object message, Exception exception)
        {
            if (log.IsErrorEnabled)
            {
                log.Error(message, exception);
            }
        }
    }
}
