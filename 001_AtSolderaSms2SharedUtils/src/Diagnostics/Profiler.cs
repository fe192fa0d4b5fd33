/*
 * Times a block of code: Create starts a Stopwatch, and Dispose stops it and writes "text : Nms"
 * at debug level. Wrapping work in a using block therefore logs its elapsed milliseconds.
 */
using System;
using System.Diagnostics;
using log4net;

namespace At.Soldera.Sms2.Shared.Utils.Diagnostics
{
    public class Profiler : IDisposable
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(Profiler));

        private readonly Stopwatch stopWatch;

        private readonly string text;

        private Profiler(string text)
        {
            this.text = text;
            this.stopWatch = Stopwatch.StartNew();
        }

        public static Profiler Create(string text)
        {
            return new Profiler(text);
        }

        public void Dispose()
        {
            this.stopWatch.Stop();
            Logger.DebugFormat("{0} : {1}ms", this.text, this.stopWatch.ElapsedMilliseconds);
        }
    }
}
