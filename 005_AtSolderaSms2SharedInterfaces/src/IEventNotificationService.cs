/*
 * WCF contract through which uplinks, singly or as a list, follow-up times, and user or logbook
 * comments are pushed to a service. Every operation is one-way, so callers get no return value or
 * fault back and cannot tell whether a call was processed.
 */
using At.Soldera.Sms2.Shared.DynamicObjects.Element;
using At.Soldera.Sms2.Shared.DynamicObjects.Message;
using System.Collections.Generic;
using System.ServiceModel;

namespace At.Soldera.Sms2.Shared.Interfaces
{
    [ServiceContract]
    public interface IEventNotificationService
    {
        [OperationContract(IsOneWay = true)]
        void GenerateUplink(Uplink uplink);

        [OperationContract(IsOneWay = true)]
        void GenerateUplinkSequence(List<Uplink> uplink);

        [OperationContract(IsOneWay = true)]
        void SetFollowUpTime(Uplink uplink, Shared.Base.DateTimeWithTimeZoneInfo date, SmsObjectId workstation, SmsObjectId user);

        [OperationContract(IsOneWay = true)]
        void AddUserComment(SmsObjectId objId, int deviceset, EventId eventId, UserComment userComment);

        [OperationContract(IsOneWay = true)]
        void AddLogbookComment(LogbookComment logbookComment);


    }
}
