namespace At.Soldera.Sms2.Shared.Utils.Configuration
{
    /// <summary>
    /// Mode for an external (secondary) application.
    /// </summary>
    public enum ExternalApplicationMode
    {
        /// <summary>
        /// An active application reacts to external triggers.
        /// </summary>
        Active = 0,

        /// <summary>
        /// A passive application is handled by SMS2 and will be opened on trigger/switch.
        /// </summary>
        Passive = 1,

        /// <summary>
        /// A standalone application behaves just like a regular Windows application.
        /// </summary>
        Standalone = 2
    }
}
