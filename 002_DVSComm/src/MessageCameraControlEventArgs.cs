/*
 * Carries a camera control record, exposed as CamControl, plus the inherited message, session and
 * a Result that reads UNHANDLED until set.
 */
namespace Dvs.Comm
{
    /// <summary>
    //     SOLDERA 2.3
    ///     Camera control message from Viewer to System (and maybe in the other direction, too).
    /// </summary>
    public class MessageCameraControlEventArgs : MessageEventArgs
    {
        private DVS_T_CamControl camControl;

        public DVS_T_CamControl CamControl
        {
            get { return camControl; }
            set { camControl = value; }
        }
    }
}
