/*
 * Set returns a disposable scope meant for a using block, but the constructor ignores the name and
 * Dispose is empty, so the thread is never renamed.
 */
namespace At.Soldera.Sms2.Shared.Utils.Diagnostics
{
    using System;
    using System.Reflection;
    using System.Threading;

    public class ThreadName : IDisposable
    {
        static FieldInfo nameField = typeof(Thread).GetField("m_Name", BindingFlags.NonPublic | BindingFlags.Instance);

        private ThreadName(string name)
        {
        }

        public static ThreadName Set(string name)
        {
            return new ThreadName(name);
        }

        public void Dispose()
        {
        }
    }
}
