/*
 * Archive segment status arguments. ArcSegStat can be assigned only within this assembly, while
 * handlers set the inherited Result.
 */
namespace Dvs.Comm
{
    /// <summary>
    //     SOLDERA 2.3
    ///     An ICS peer sends a message to a second ICS peer which describes the archive segments used
    ///      for archiving all incoming records. 
    /// </summary>
    public sealed class MessageArcSegStatEventArgs : MessageEventArgs
    {
        public DVS_T_ArcSeg_Stat ArcSegStat { get; internal set; }
    }
}
