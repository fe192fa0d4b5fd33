/*
 * Frame response arguments. The internal setter on FrameResponse lets only this assembly fill it,
 * so outside handlers can only read it.
 */
namespace Dvs.Comm
{
    /// <summary>
    //     SOLDERA 2.3
    ///     An ICS peer generates a frame response with max. 4096 bytes per frame 
    ///     and sends it to a second ICS peer. 
    /// </summary>
    public sealed class MessageFrameResponseEventArgs : MessageEventArgs
    {
        public DVS_T_Frame_Response FrameResponse { get; internal set; }
    }
}
