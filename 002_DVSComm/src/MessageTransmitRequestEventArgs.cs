/*
 * Carries a transmit request along with the inherited message and session. A handler records its
 * outcome in Result, which otherwise stays UNHANDLED, and the payload is stored unchecked.
 */
namespace Dvs.Comm
{
    /// <summary>
    //     SOLDERA 2.3
    ///     An ICS peer sends a transmit request to another ICS peer which must respond
    ///      with a transmit response. The filter parameter is a FilterExpression_t structure. 
    /// </summary>
    public class MessageTransmitRequestEventArgs : MessageEventArgs
    {
        private DVS_T_Transmit_Request transmitRequest;

        public DVS_T_Transmit_Request TransmitRequest
        {
            get { return transmitRequest; }
            set { transmitRequest = value; }
        }
    }
}
