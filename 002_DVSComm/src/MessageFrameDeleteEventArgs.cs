namespace Dvs.Comm
{
    /// <summary>
    //     SOLDERA 2.3
    ///     An ICS peer sends a request to a second ICS peer to delete all pictures identified by the command argument. 
    ///     It should not be used for single transactions. 
    /// </summary>
    public sealed class MessageFrameDeleteEventArgs : MessageEventArgs
    {
    }
}
