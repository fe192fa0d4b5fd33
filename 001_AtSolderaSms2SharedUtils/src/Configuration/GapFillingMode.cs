namespace At.Soldera.Sms2.Shared.Utils.Configuration
{
    /// <summary>
    /// Gap filling determines how missing frames will be filled.
    /// </summary>
    /// <date>2014-03-10 15:38:37.428</date>
    public enum GapFillingMode
    {
        /// <summary>
        /// Will render a black frame in order to fill gaps.
        /// </summary>
        Black = 0,

        /// <summary>
        /// Will render last available frame in order to fill gaps.
        /// </summary>
        LastFrame = 1
    }
}
