/*
 * Carries a command control record through CmdControl, whose setter is public, unlike the frame
 * args, plus the inherited handling Result.
 */
namespace Dvs.Comm
{
    /// <summary>
    //     SOLDERA 2.3
    ///     Command control message from Viewer to System and vice versa. [New since SOLDERA 2.3]
    /// </summary>
    public class MessageCmdControlEventArgs : MessageEventArgs
    {
        private DVS_T_Cmd_Control cmdControl;

        public DVS_T_Cmd_Control CmdControl
        {
            get { return cmdControl; }
            set { cmdControl = value; }
        }
    }
}
