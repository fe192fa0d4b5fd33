namespace Dvs.Comm
{
    /// <summary>
    //     SOLDERA 2.3
    ///     An ICS peer that received a frame response sends a request to a second ICS peer 
    ///     that previously sent a frame response to send all pictures identified by the command argument. 
    ///     It should not be used for single transactions. 
    /// </summary>
    public sealed class MessageFrameCopyEventArgs : MessageEventArgs
    {
    }
}
