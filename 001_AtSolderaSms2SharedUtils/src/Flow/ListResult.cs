/*
 * Wraps a list-valued execution result and adds optional paging data: the page index, the page
 * size and a count across all pages. The constructors chain so that the full paging overload sets
 * OverallCount through the three-argument overload and then sets the page fields. SetDuration
 * changes the instance itself and returns it, so the call can be chained.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using At.Soldera.Sms2.Shared.Utils.Extensions;



namespace At.Soldera.Sms2.Shared.Utils.Flow
{
    [Serializable]
    public class ListResult<T> : ExecResult<IList<T>>
    {
        public ListResult() { }
        public ListResult(IList<T> value)
            : base(value)
        { }

        public ListResult(double duration) : base(duration)
        { }

        public ListResult(IList<T> value, double duration) : base(value, duration)
        { }
        public ListResult(IList<T> value, int overallCount, double duration) : base(value, duration)
        {
            OverallCount = overallCount;
        }
        public ListResult(IList<T> value, int overallCount, int pageIndex, int pageSize, double duration)
            : this(value, overallCount, duration)
        {
            PageIndex = pageIndex;
            PageSize = pageSize;
        }

        /// <summary>
        /// With EmitDefaultValue off, a zero page index, page size or count is left out of the
        /// serialized output.
        /// </summary>
        [DataMember(Order = 3, IsRequired = false, EmitDefaultValue = false)]
        public int PageIndex { get; set; }
        [DataMember(Order = 4, IsRequired = false, EmitDefaultValue = false)]
        public int PageSize { get; set; }
        [DataMember(Order = 5, IsRequired = false, EmitDefaultValue = false)]
        public int OverallCount { get; set; }

        public ExecResult SetDuration(double duration)
        {
            Duration = duration;
            return this;
        }
        

    }

   

}
