/*
 * Frame confirm arguments. FrameConfirm is set only inside this assembly, but handlers may still
 * assign the inherited Result.
 */
namespace Dvs.Comm
{
    /// <summary>
    //     SOLDERA 2.3
    ///     An ICS peer sends a confirm response to a second ICS peer with status code of either SUCCESS or FAIL
    /// </summary>
    public sealed class MessageFrameConfirmEventArgs : MessageEventArgs
    {
        public DVS_T_Frame_Confirm FrameConfirm { get; internal set; }
    }
}
