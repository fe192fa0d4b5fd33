/*
 * Session-based WCF duplex contract that turns an SmsEvent into display text for a list of locale
 * ids. It renders status text, object-type port text, device-set port text, location text, or a
 * caller-supplied text. All of these operations are two-way and return a string. The callback
 * contract lists the client exception types as known types so that WCF can carry them back to the
 * client, and it declares a single one-way callback.
 */
using At.Soldera.Sms2.Shared.DynamicObjects.Message;
using At.Soldera.Sms2.Shared.Interfaces.Exceptions;
using At.Soldera.Sms2.Shared.Utils.WCF;
using System.Collections.Generic;
using System.ServiceModel;

namespace At.Soldera.Sms2.Shared.Interfaces
{
    [ServiceContract(
        ConfigurationName = "SmsMsgRenderService",
        SessionMode = SessionMode.Required,
        CallbackContract = typeof(IMsgRenderServiceCallback)
    )]
    public interface IMsgRenderService : IWcfBase, IBaseService
    {
        [OperationContract]
        string RenderStatusText(SmsEvent smsEvent, IEnumerable<int> localeIds);

        [OperationContract]
        string RenderObjectTypePortText(SmsEvent smsEvent, IEnumerable<int> localeIds);

        [OperationContract]
        string RenderDeviceSetPortText(SmsEvent smsEvent, IEnumerable<int> localeIds);

        [OperationContract]
        string GetLocationText(SmsEvent smsEvent, IEnumerable<int> localeIds);

        [OperationContract]
        string RenderGenericText(SmsEvent smsEvent, string text, IEnumerable<int> localeIds);
    }

    [ServiceKnownType(typeof(ClientRetryLaterException))]
    [ServiceKnownType(typeof(ClientSecurityException))]
    [ServiceKnownType(typeof(ClientRemovedException))]
    [ServiceKnownType(typeof(ClientNotFoundException))]
    [ServiceKnownType(typeof(ClientAlreadyConnectedException))]
    public interface IMsgRenderServiceCallback : IBaseNotification
    {
        [OperationContract(IsOneWay = true)]
        void Method1CallBack();
    }
}
