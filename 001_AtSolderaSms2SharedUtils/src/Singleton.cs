/*
 * Lazily creates one shared instance of T for each closed generic type, creating it under a lock
 * on first access.
 */
namespace At.Soldera.Sms2.Shared.Utils
{
    [System.Diagnostics.DebuggerStepThrough]
    public abstract class Singleton<T> where T : class, new()
    {
        private static readonly object syncRoot = new object();

        /// <summary>
        /// 	<para>Creates the instance.</para>
        /// </summary>
        public void Create()
        {
        }

        private static int syncFlag;

        /// <summary>
        /// Gets the instance.
        /// </summary>
        /// <value></value>
        public static T Instance
        {
            get
            {
                // After the first access sets syncFlag, later reads skip the lock. The null check
                // inside the lock ensures that concurrent first callers construct T only once.
                if (syncFlag == 0)
                {
                    lock (syncRoot)
                    {
                        if (instance == null)
                        {
                            instance = new T();
                        }
                    }

                    syncFlag = 1;
                }

                return instance;
            }
        }

        protected Singleton()
        {
        }

        private static T instance;
    }
}
