using System;
using System.Data;
using System.Runtime.Serialization;
using At.Soldera.Sms2.Shared.Utils;

namespace At.Soldera.Sms2.Shared.DrawDataAccessLayer {
    [Serializable]
    [DataContract]
    public class SmsObjectsAsyncData : IEquatable<SmsObjectsAsyncData>, IComparable<SmsObjectsAsyncData>, IComparable {
        [DataMember]
        public Int64 Id { get; private set; }
        [DataMember]
        public Int32 StartIndex { get; private set; }
        [DataMember]
        public Int32 EndIndex { get; private set; }
        [DataMember]
        public Int32 CompleteNr { get; private set; }
        [DataMember]
        public DataTable Data { get; private set; }
        public SmsObjectsAsyncData(Int32 nrOfDataEntries) {
            Id = DateTime.Now.Ticks;
            CompleteNr = nrOfDataEntries;
            StartIndex = 0;
            EndIndex = 0;
            Data = null;
        }
        public void SetDataPart(DataTable dataTable, Int32 startIdx) {
            StartIndex = startIdx;
            Data = dataTable;
            EndIndex = Data.Rows.Count + StartIndex;
        }

        public override string ToString() {
            return @"" + StartIndex + "/" + CompleteNr + " - " + EndIndex + "/" + CompleteNr;
        }

        #region IEquatable
        public static bool operator ==(SmsObjectsAsyncData left, SmsObjectsAsyncData right) {
            if (ReferenceEquals(left, null)) {
                return ReferenceEquals(right, null);
            }
            return left.Equals(right);
        }

        // Defines the is not equal to operator.
        public static bool operator !=(SmsObjectsAsyncData left, SmsObjectsAsyncData right) {
            if (ReferenceEquals(left, null)) {
                return !ReferenceEquals(right, null);
            }
            return !left.Equals(right);
        }

        // This is the worker used for the sort...
        public int CompareTo(SmsObjectsAsyncData obj) {
            int result = Id.CompareTo(obj.Id);
            return result;
        }

        public int CompareTo(object other) {
            SmsObjectsAsyncData temp = (SmsObjectsAsyncData)other;
            if (temp == null)
                throw new ArgumentException("Object is not a SmsObjectsAsyncData");

            return CompareTo(temp);
        }

        //
        // Summary:
        //     Indicates whether the current object is equal to another object of the same
        //     type.
        //
        // Parameters:
        //   other:
        //     An object to compare with this object.
        //
        // Returns:
        //     true if the current object is equal to the other parameter; otherwise, false.
        public bool Equals(SmsObjectsAsyncData otherobj) {
            if (ReferenceEquals(otherobj, null)) { return false; }
            return Id == otherobj.Id;
        }

        //
        // Summary:
        //     Determines whether the specified object is equal to the current object.
        //
        // Parameters:
        //   obj:
        //     The object to compare with the current object.
        //
        // Returns:
        //     true if the specified object  is equal to the current object; otherwise,
        //     false.
        public override bool Equals(object obj) {
            if (obj is SmsObjectsAsyncData)
                return this.Equals((SmsObjectsAsyncData)obj);

            return false;
        }

        //
        // Summary:
        //     Serves as a hash function for a particular type.
        //
        // Returns:
        //     A hash code for the current System.Object.
        public override int GetHashCode() {
            return Hashing.Hash(Id);
        }
        #endregion

    }
}
