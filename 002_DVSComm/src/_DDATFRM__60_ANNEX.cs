/*
 * Sequential, one-byte-packed struct whose field order defines the native annex layout. It carries
 * the same eleven fields as DDATFRM_60_ANNEX, which Set copies into the class. ToString gives the
 * same text as the class: counters only, without seq or platformTime.
 */
namespace Dvs.Comm
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Pack = 1 removes padding between fields. Reordering, adding or resizing a field shifts every
    /// later byte in the native layout.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    [Serializable]
    public struct _DDATFRM__60_ANNEX
    {
        #region Fields ...

        public UInt32 nframes;
        public UInt32 res2;
        public UInt32 res3;
        public UInt32 res4;
        public UInt32 res5;
        public LSS_T_Event_ID seq;
        public T_PlatformTime platformTime;
        public UInt32 fps;
        public UInt32 numRecordings;
        public UInt32 numRecordingsNotOk;
        public UInt32 minHoursThreshold;

        #endregion Fields ...

        #region Operators ...

        public override string ToString()
        {
            return string.Format(
                "nframes={0}, " +
                "res2..5={1},{2},{3},{4}, " +
                "fps={5}, " +
                "recOK={6}, " +
                "recNOK={7}, " +
                "minHours={8}",
                this.nframes,
                this.res2, this.res3, this.res4, this.res5,
                this.fps,
                this.numRecordings,
                this.numRecordingsNotOk,
                this.minHoursThreshold);
        }

        #endregion Operators ...
    }
}
