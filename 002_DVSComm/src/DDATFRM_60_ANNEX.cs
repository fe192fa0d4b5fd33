/*
 * Managed mirror of a device-data annex with eleven fields. Set pulls every field from the
 * _60_ANNEX member of an LSS_T_Device_Data. ToString renders the numeric counters for logging. Set
 * must run before the fields carry anything but their zero defaults.
 */
namespace Dvs.Comm
{
    using System;

    public class DDATFRM_60_ANNEX
    {
        #region Fields ...
        public UInt32 nframes;
        public UInt32 res2;
        public UInt32 res3;
        public UInt32 res4;
        public UInt32 res5;
        /// <summary>
        /// seq and platformTime are private, so outside code can only fill them through Set.
        /// ToString leaves them out.
        /// </summary>
        private LSS_T_Event_ID seq;
        private T_PlatformTime platformTime;
        public UInt32 fps;
        public UInt32 numRecordings;
        public UInt32 numRecordingsNotOk;
        public UInt32 minHoursThreshold;
        #endregion Fields ...
        #region Operators ...
        /// <summary>
        /// Assigns all eleven fields one by one from deviceData._60_ANNEX. Any field added to the
        /// class must also be copied here, or it keeps its old value.
        /// </summary>
        public void Set(LSS_T_Device_Data deviceData)
        {
            this.nframes = deviceData._60_ANNEX.nframes;
            this.res2 = deviceData._60_ANNEX.res2;
            this.res3 = deviceData._60_ANNEX.res3;
            this.res4 = deviceData._60_ANNEX.res4;
            this.res5 = deviceData._60_ANNEX.res5;
            this.seq = deviceData._60_ANNEX.seq;
            this.platformTime = deviceData._60_ANNEX.platformTime;
            this.fps = deviceData._60_ANNEX.fps;
            this.numRecordings = deviceData._60_ANNEX.numRecordings;
            this.numRecordingsNotOk = deviceData._60_ANNEX.numRecordingsNotOk;
            this.minHoursThreshold = deviceData._60_ANNEX.minHoursThreshold;
        }

        /// <summary>
        /// Example: nframes=10, fps=25, numRecordings=4, numRecordingsNotOk=1, minHoursThreshold=2,
        /// res all 0 gives "nframes=10, res2..5=0,0,0,0, fps=25, recOK=4, recNOK=1, minHours=2".
        /// </summary>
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
