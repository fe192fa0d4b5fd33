/*
 * WCF contract to remove objects by filter or by id, both as one-way calls, and to read one
 * object's SmsState through a two-way call.
 */
using At.Soldera.Sms2.Shared.DynamicObjects.Element;
using System.ServiceModel;

namespace At.Soldera.Sms2.Shared.Interfaces
{
    [ServiceContract]
    public interface IObjectService
    {
        [OperationContract(IsOneWay = true)]
        void Remove(string filterStr, object[] parameters);

        [OperationContract(IsOneWay = true)]
        void RemoveSingleObject(SmsObjectId obj);

        [OperationContract]
        SmsState GetStatus(SmsObjectId id);
    }
}
