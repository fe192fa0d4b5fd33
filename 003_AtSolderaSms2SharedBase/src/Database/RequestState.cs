/*
 * Lists the states a request can report, marked for data contract serialization so every member is
 * written by name.
 */
using System.Runtime.Serialization;

namespace At.Soldera.Sms2.Shared.Base.Database
{
    [DataContractAttribute]
    public enum RequestState
    {
        /// <summary>
        /// Pong is first, so it is value zero and the default of an unset RequestState; reordering
        /// members shifts every numeric value.
        /// </summary>
        [EnumMemberAttribute]
        Pong,
        [EnumMemberAttribute]
        Dequeued,
        [EnumMemberAttribute]
        Requeued,
        [EnumMemberAttribute]
        InProgress,
        [EnumMemberAttribute]
        Stalled,
        [EnumMemberAttribute]
        Rejected,
        [EnumMemberAttribute]
        Success,
        [EnumMemberAttribute]
        Failure,

        [EnumMemberAttribute]
        Offline,

        [EnumMemberAttribute]
        Online,

        [EnumMemberAttribute]
        Timeout,

        [EnumMemberAttribute]
        Unknown,
    }
}
