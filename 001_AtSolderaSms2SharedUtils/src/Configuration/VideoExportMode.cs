namespace At.Soldera.Sms2.Shared.Utils.Configuration
{
    /// <summary>
    /// Specifics which exporting API to use in order to render the recorded data.
    /// </summary>
    public enum VideoExportMode
    {
        /// <summary>
        /// The default solution is to directly use NRecord to export a video.
        /// 
        /// External Libraries: NRecord Core.
        /// </summary>
        Legacy = 0,

        /// <summary>
        /// The new implementation that allows exports by generating an MJPEG 
        /// format digital video file and taking advantage of the Windows Media Foundation.
        /// 
        /// External Libraries: MpegConvert
        /// </summary>
        MediaSink = 1
    }
}
