/*
 * Provides Forget, which takes a task and returns without awaiting or touching it.
 */
namespace At.Soldera.Sms2.Shared.Utils.Extensions
{
    using System.Threading.Tasks;

    public static class TplExtensions
    {
        public static void Forget(this Task task)
        {
        }
    }
}
