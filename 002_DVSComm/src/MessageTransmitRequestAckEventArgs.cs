/*
 * Carries a DVS_T_Transmit_Reply, exposed as TransmitReply, which answers a transmit request and
 * comes before the transmit command. The handling outcome goes in the inherited Result.
 */
namespace Dvs.Comm
{
    /// <summary>
    //     SOLDERA 2.3
    ///     An ICS peer may respond to a transmit request from another ICS peer with a transmit request r
    ///     eply to control the data flow requested by the other ICS peer. 
    /// </summary>
    public class MessageTransmitRequestAckEventArgs : MessageEventArgs
    {
        private DVS_T_Transmit_Reply transmitReply;

        public DVS_T_Transmit_Reply TransmitReply
        {
            get { return transmitReply; }
            set { transmitReply = value; }
        }
    }
}
