namespace Dvs.Comm
{
    /// <summary>
    //     SOLDERA 2.3
    ///     An ICS peer sends a request to a second ICS peer to send single live, single archived 
    ///     or multiple filtered records and to reject all further requests and frame responses. 
    /// </summary>
    public sealed class MessageFrameRequestEventArgs : MessageEventArgs
    {
    }
}
