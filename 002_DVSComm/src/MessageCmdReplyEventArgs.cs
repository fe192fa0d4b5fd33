/*
 * Carries a command reply, exposed as CmdReply, which answers a command control message, with the
 * inherited message, session and handling result.
 */
namespace Dvs.Comm
{
    /// <summary>
    //     SOLDERA 2.3
    ///     Command reply message from Viewer to System and vice versa. [New since SOLDERA 2.3]
    /// </summary>
    public class MessageCmdReplyEventArgs : MessageEventArgs
    {
        private DVS_T_Cmd_Reply cmdReply;

        public DVS_T_Cmd_Reply CmdReply
        {
            get { return cmdReply; }
            set { cmdReply = value; }
        }
    }
}
