/*
 * Supplies outcome and status codes plus event data for automation jobs identified by a long id: a
 * base carrying the id, a finished variant adding the outcome, and a progress variant with step
 * and item counters.
 */
using System;
using At.Soldera.Sms2.Shared.DynamicObjects.Automation;
using At.Soldera.Sms2.Shared.Interfaces.Exceptions;

namespace At.Soldera.Sms2.Shared.Interfaces
{
    /// <summary>
    /// Both enums start at 1, so default(AutomationFinishFlag) or default(AutomationStatus) is 0
    /// and matches no named member.
    /// </summary>
    public enum AutomationFinishFlag
    {
        Success = 1,
        Error = 2,
        Aborted = 3
    }

    public enum AutomationStatus
    {
        Queued = 1,
        Running = 2,
        Undefined = 3
    }

    public class AutomationDataEventArgs : EventArgs
    {
        /// <summary>
        /// Readonly and set only in the constructor, so handlers cannot change which job the event
        /// refers to.
        /// </summary>
        public readonly long AutomationDataId;

        public AutomationDataEventArgs(long id)
        {
            AutomationDataId = id;
        }
    }

    public class AutomationDataFinishedEventArgs : AutomationDataEventArgs
    {
        public readonly AutomationFinishFlag FinishFlag;

        public AutomationDataFinishedEventArgs(long id, AutomationFinishFlag finishFlag) : base(id) 
        {
            FinishFlag = finishFlag;
        }
    }

    public class AutomationDataProgessEventArgs : AutomationDataEventArgs
    {
        public Int32 Steps { get; set; }
        public Int32 Stepsdone { get; set; }
        public Int32 Items { get; set; }
        public Int32 Itemsdone { get; set; }

        public AutomationDataProgessEventArgs(long id): base(id)
        {}
    }
}
