namespace At.Soldera.Sms2.Shared.Utils.Configuration
{
    /// <summary>
    /// Contains relevant video codec information.
    /// </summary>
    public enum CodecInformation
    {
        /// <summary>
        /// H.264 based AVC codec.
        /// 
        /// Pckage Identifier: 20410.
        /// </summary>
        /// <date>2014-03-07 16:53:04.593</date>
        H264 = 20410,

        /// <summary>
        /// Releated to the MPEG-4 Part 2 codec.
        /// 
        /// Pckage Identifier: 20400.
        /// </summary>
        /// <date>2014-03-07 16:53:04.603</date>
        MPEG4 = 20400,

        /// <summary>
        /// MxPEG format instead of using MJPEG.
        /// </summary>
        MxPEG = 0x0014,

        /// <summary>
        /// Motion JPEG. Default.
        /// </summary>
        MJPG = 0x0000,
    }
}
