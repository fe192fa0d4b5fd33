/*
 * Declares a session-based WCF service contract with a callback contract. It offers two overloads
 * that fetch SMS2 objects for a customer and culture, optionally for one site. Either overload can
 * fault with a SessionAuthenticationError detail.
 */
using System.Collections.Generic;
using System.ServiceModel;

namespace At.Soldera.Sms2.Shared.DrawDataAccessLayer
{
    [ServiceContract(CallbackContract = typeof(IDrawDataAccessLayerServiceCallback), SessionMode = SessionMode.Required)]
    public interface IDrawDataAccessLayerAsyncService
    {
        [OperationContract, FaultContract(typeof(SessionAuthenticationError))]
        SmsObjectsAsyncData GetSms2ObjectsAsync(SessionContext sessionContext , int customer, int cultureLCID, bool graphicsDeviceSetsOnly, int site = -1);

        /// <summary>
        /// WCF needs unique operation names, so the overload that takes a subsystem list is exposed
        /// under its own explicit name.
        /// </summary>
        [OperationContract(Name = "GetSms2ObjectsAsyncWithSubsystemList"), FaultContract(typeof(SessionAuthenticationError))]
        SmsObjectsAsyncData GetSms2ObjectsAsync(SessionContext sessionContext, List<int> subsystem, int customer, int cultureLCID, bool graphicsDeviceSetsOnly, int site = -1);
    }
}
