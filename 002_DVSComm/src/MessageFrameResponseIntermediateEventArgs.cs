/*
 * Intermediate frame response arguments, in a type distinct from the final response. FrameResponse
 * is set only within this assembly.
 */
namespace Dvs.Comm
{
    /// <summary>
    //     This eventarg type has been introduced for intermediate frame responses. 
    /// </summary>
    public sealed class MessageFrameResponseIntermediateEventArgs : MessageEventArgs
    {
        public DVS_T_Frame_Response FrameResponse { get; internal set; }
    }
}
