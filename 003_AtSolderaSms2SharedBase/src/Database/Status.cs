/*
 * Carries a request's Id, SubId, state and a list of error messages as a data contract with
 * members ordered 1 to 4. KnownType lets a ProgressStatus be sent where a Status is declared. The
 * parameterless constructor yields the state Pong with empty Guids and no messages. The full
 * constructor merges messages from three optional sources into one array.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace At.Soldera.Sms2.Shared.Base.Database
{
    [Serializable]
    [KnownType(typeof(ProgressStatus))]
    [DataContract]
    public class Status
    {
        public Status()
        {
            this.State = RequestState.Pong;
            this.Id = Guid.Empty;
            this.SubId = Guid.Empty;
            this.Exceptions = new string[] { };
        }

       public Status(
            RequestState state,
            Guid id = new Guid(),
            Guid subId = new Guid(),
            IReadOnlyCollection<Exception> exceptions = null,
            IReadOnlyCollection<string> stringexceptions = null,
            string stringException = null)
        {
            this.Id = id;
            this.SubId = subId;
            this.State = state;

            var list = new List<string>();
            if (exceptions != null && exceptions.Count > 0)
            {
                // Takes only each exception's Message; stack traces and inner exceptions are
                // dropped.
                list = exceptions.Select(e => e.Message).ToList();
            }

           
            if (stringexceptions != null && stringexceptions.Count > 0)
            {
                // Union removes duplicates across both lists. For example, messages ["A","A"] and
                // strings ["A","B"] give ["A","B"].
                list = list.Union(stringexceptions).ToList();
            } 
            

            if (!string.IsNullOrWhiteSpace(stringException)){
                // Appended without the duplicate check. Continuing the example, a stringException
                // of "A" gives ["A","B","A"]; a blank or whitespace-only value is skipped.
                list.Add(stringException);
            }
            
            this.Exceptions = list.ToArray();
        }

        [DataMember(Order = 1, IsRequired = true)]
        public Guid Id { get; set; }

        [DataMember(Order = 2, IsRequired = true)]
        public Guid SubId { get; set; }

        [DataMember(Order = 3, IsRequired = true)]
        public RequestState State { get; set; }

        [DataMember(Order = 4, IsRequired = false, EmitDefaultValue = true)]
        public string[] Exceptions { get; set; }
    }
}
