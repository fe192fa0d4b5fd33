/*
 * The same three operations, but with no required session mode and no operation marked as starting
 * or ending a session.
 */
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace At.Soldera.Sms2.Shared.Utils.WCF
{
  [ServiceContract]
  public interface IWcfStreamedBase {
    [OperationContract]
    int    Echo(int       value);
    
    [OperationContract]
    string OpenSession();

    [OperationContract(IsOneWay = true)]
    void   CloseSession();
  }

}
