/*
 * Intermediate frame confirm arguments, in a type distinct from the final confirm. FrameConfirm is
 * set only within this assembly.
 */
namespace Dvs.Comm
{
    /// <summary>
    /// This eventarg type has been introduced for intermediate frame confirms.
    /// </summary>
    public sealed class MessageFrameConfirmIntermediateEventArgs : MessageEventArgs
    {
        public DVS_T_Frame_Confirm FrameConfirm { get; internal set; }
    }
}
