/*
 * One-way WCF contract for status requests to a client. It schedules a request for a subsystem
 * with a mode, priority and driver context, initialises requests from the time of the last uplink,
 * and reports a finished request together with its scheduler context.
 */
using At.Soldera.Sms2.Shared.Base;
using At.Soldera.Sms2.Shared.DynamicObjects.Element;
using At.Soldera.Sms2.Shared.DynamicObjects.Message;
using At.Soldera.Sms2.Shared.DynamicObjects.Scheduler;
using At.Soldera.Sms2.Shared.DynamicObjects.Subsystem;
using System.ServiceModel;

namespace At.Soldera.Sms2.Shared.Interfaces
{
    [ServiceContract]
    public interface ISchedulerService
    {
        [OperationContract(IsOneWay = true)]
        void ScheduleStatusRequest(SmsObjectId client, SubsystemCode subsystem, SchedulerMode mode, int prio, SchedulerDriverContext context);

        [OperationContract(IsOneWay = true)]
        void InitStatusRequest(SmsObjectId client, DateTimeWithTimeZoneInfo lastuplink);

        [OperationContract(IsOneWay = true)]
        void StatusRequestFinished(SmsObjectId client, SchedulerContext context);
    }
}
