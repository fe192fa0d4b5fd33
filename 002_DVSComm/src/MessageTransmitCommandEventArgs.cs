/*
 * Carries a transmit command, the step that follows a transmit reply, with the inherited message
 * and session. Result stays UNHANDLED unless the handler assigns it.
 */
namespace Dvs.Comm
{
    /// <summary>
    //     SOLDERA 2.3
    ///     An ICS peer sends a transmit command to another ICS peer if the other ICS peer has 
    ///     acknowledged a transmit request with a transmit reply. It should contain a BLOB to be stored in the database. 
    /// </summary>
    public class MessageTransmitCommandEventArgs : MessageEventArgs
    {
        private DVS_T_Transmit_Command transmitCommand;

        public DVS_T_Transmit_Command TransmitCommand
        {
            get { return transmitCommand; }
            set { transmitCommand = value; }
        }
    }
}
