namespace Dvs.Comm
{
    /// <summary>
    //     SOLDERA 2.3
    ///     An ICS peer sends a request to a second ICS peer to terminate a frame response currently being recorded 
    ///     or sent and to reject all further requests and frame responses. 
    /// </summary>
    public sealed class MessageFrameStopEventArgs : MessageEventArgs
    {        
    }
}
