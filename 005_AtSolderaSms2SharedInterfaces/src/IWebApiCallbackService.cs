/*
 * Callback contract for a web API. It passes on transmit-request acknowledgements, handles
 * connect-sink commands with a bool result, and sends a camera's bosState value.
 */
using At.Soldera.Sms2.Shared.DynamicObjects.Element;
using Dvs.Comm;

namespace At.Soldera.Sms2.Shared.Interfaces
{
    public interface IWebApiCallbackService
    {
        void TransmitRequestAckCallback(MessageTransmitRequestAckEventArgs e);

        bool ConnectSinkCallback(MessageTransmitCommandEventArgs e);

        void TransmitCameraBosState(SmsObjectId camera, int bosState);
    }
}
