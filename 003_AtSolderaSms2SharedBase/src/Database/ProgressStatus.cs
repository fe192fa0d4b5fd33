/*
 * A Status that also carries a completion percentage, serialized as data member 5 after the base
 * members 1 to 4. The parameterless constructor reports 100 percent and keeps the base defaults.
 * The full constructor defaults to 0 percent and passes the rest to the base constructor. Percent
 * is a byte, so any value from 0 to 255 is accepted.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace At.Soldera.Sms2.Shared.Base.Database
{
    [Serializable]
    [DataContract]
    public class ProgressStatus : Status
    {
        public ProgressStatus()
        {
            this.Percent = 100;
        }

        public ProgressStatus(
            RequestState state, 
            Guid id = new Guid(), 
            Guid subId = new Guid(), 
            byte percent = 0,
            IReadOnlyCollection<Exception> exceptions = null,
            IReadOnlyCollection<string> stringexceptions = null,
            string stringException = null)
            : base(state, id, subId, exceptions, stringexceptions, stringException)
        {
            this.Percent = percent;
        }

        [DataMember(Order = 5, IsRequired = true)]
        public byte Percent { get; set; }
    }
}
