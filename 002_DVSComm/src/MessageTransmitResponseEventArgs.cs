/*
 * Carries a transmit response from the peer that received the request. As in the other subclasses,
 * the outcome goes in the inherited Result.
 */
namespace Dvs.Comm
{
    /// <summary>
    //     SOLDERA 2.3
    ///     An ICS peer responds to a transmit request from another ICS peer. 
    /// </summary>
    public class MessageTransmitResponseEventArgs : MessageEventArgs
    {
        private DVS_T_Transmit_Response transmitResponse;

        public DVS_T_Transmit_Response TransmitResponse
        {
            get { return transmitResponse; }
            set { transmitResponse = value; }
        }
    }
}
