/*
 * Fault detail that reports a failed session check, carrying a message, the session check result
 * and the name of the method that failed.
 */
using System.Runtime.Serialization;

namespace At.Soldera.Sms2.Shared.DrawDataAccessLayer
{
    public class SessionAuthenticationError
    {
        /// <summary>
        /// Leaves Message and MethodName null and SessionCheckResult at its default value.
        /// </summary>
        public SessionAuthenticationError()
        {
        }

        public SessionAuthenticationError(string message, string method, SessionCheckResult result)
        {
            Message = message;
            SessionCheckResult = result;
            MethodName = method;
        }

        [DataMemberAttribute]
        public string Message { get; set; }

        [DataMemberAttribute]
        public SessionCheckResult SessionCheckResult { get; set; }

        [DataMemberAttribute]
        public string MethodName { get; set; }
    }
}
