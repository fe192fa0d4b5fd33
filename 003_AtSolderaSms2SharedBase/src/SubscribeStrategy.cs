using System;

namespace At.Soldera.Sms2.Shared.Base
{
    /// <summary>
    /// SubscribeStrategy for continuous query
    /// </summary>
    public enum SubscribeStrategy
    {
        /// <summary>
        /// Only full result
        /// </summary>
        Snapshot = 1,

        /// <summary>
        /// Full result followed by deltas
        /// </summary>
        ContinuousWithSnapshot = 2,

        /// <summary>
        /// Only deltas
        /// </summary>
        ContinuousWithOutSnapshot = 3
    }

    [Serializable]
    [Flags]
    public enum SubscriptionUpdateFlag
    {
        /// <summary>
        /// the first block of a larger result set
        /// </summary>
        IsFirstBlock = 1,

        /// <summary>
        /// a block of a larger result set, but not the first one
        /// </summary>
        IsContinuingBlock = 2,

        /// <summary>
        /// the last block of a larger result set
        /// </summary>
        IsLastBlock = 4
    }
}
