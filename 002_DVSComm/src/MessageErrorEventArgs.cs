/*
 * Error message arguments. Error is filled only inside this assembly.
 */
namespace Dvs.Comm
{
    public sealed class MessageErrorEventArgs : MessageEventArgs
    {
        public DVS_T_Error_Data Error { get; internal set; }
    }
}
