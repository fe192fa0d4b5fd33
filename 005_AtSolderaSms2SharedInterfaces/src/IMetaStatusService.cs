/*
 * One-way WCF contract for changing meta status bits. Each call carries a set mask and a reset
 * mask and targets one object, one object within a device set, or every object matched by a filter
 * string with its parameters.
 */
using At.Soldera.Sms2.Shared.DynamicObjects.Element;
using At.Soldera.Sms2.Shared.DynamicObjects.Message;
using System.ServiceModel;

namespace At.Soldera.Sms2.Shared.Interfaces
{
    [ServiceContract]
    public interface IMetaStatusService
    {
        [OperationContract(IsOneWay = true)]
        void SetMetaStatusBit(SmsObjectId obj, MetaStatusBits setMask, MetaStatusBits resetMask, InitiationData initiationData = null);

        [OperationContract(IsOneWay = true)]
        void SetMetaStatusBit4DeviceSet(SmsObjectId obj, int deviceset, MetaStatusBits setMask, MetaStatusBits resetMask, EventId eventId = null, InitiationData initiationData = null);

        [OperationContract(IsOneWay = true)]
        void SetMetaStatusBitByFilter(string filter, object[] parameters, int deviceset, MetaStatusBits setMask, MetaStatusBits resetMask, InitiationData initiationData = null);
    }
}
