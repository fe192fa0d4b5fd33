/*
 * WCF contract for submitting a Downlink, with optional user and logbook comments that default to
 * null, as a one-way call that returns nothing to the caller.
 */
using At.Soldera.Sms2.Shared.DynamicObjects.Element;
using At.Soldera.Sms2.Shared.DynamicObjects.Message;
using System.ServiceModel;

namespace At.Soldera.Sms2.Shared.Interfaces
{
    [ServiceContract]
    public interface IDownlinkService
    {
        [OperationContract(IsOneWay = true)]
        void GenerateDownlink(Downlink downlink, UserComment userComment = null, LogbookComment logbookComment = null);
    }
}
