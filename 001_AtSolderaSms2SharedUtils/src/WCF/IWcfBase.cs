/*
 * A WCF contract that requires a session. The client opens the session with OpenSession and ends
 * it with the one-way CloseSession.
 */
using System.ServiceModel;

namespace At.Soldera.Sms2.Shared.Utils.WCF
{
  [ServiceContract(SessionMode = SessionMode.Required)]
  public interface IWcfBase {
    [OperationContract]
    int    Echo(int      value);

    [OperationContract(IsInitiating = true)]
    string OpenSession();

    [OperationContract(IsTerminating = true, IsOneWay = true)]
    void CloseSession();
  }
}
