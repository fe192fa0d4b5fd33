using System;
using System.Runtime.Serialization;
using At.Soldera.Sms2.Shared.Utils;

namespace At.Soldera.Sms2.Shared.DrawDataAccessLayer {
    /// <summary>
    /// class carrying the Sms1 Address of an SmsObject.
    /// The Sms1 Address is useful as the old drawing solution sometimes only returns an Sms1Address
    /// which should be mapped to an Sms2Address 
    /// this class can also be used as the primary key for compare purposes
    /// </summary>
    [Serializable]
    [DataContract]
    public struct Sms1Address : IEquatable<Sms1Address>, IComparable<Sms1Address>, IComparable {
        [DataMember]
        public Int32 Party { get; set; }

        [DataMember]
        public Int32 Subsystem { get; set; }

        [DataMember]
        public Int32 Unit { get; set; }

        [DataMember]
        public Int32 Device { get; set; }

        [DataMember]
        public Int32 DeviceSet { get; set; }

        /// <summary>
        /// returns a string describing this Address
        /// </summary>
        /// <returns></returns>
        public override String ToString() {
            return string.Format(@"{0}/{1}/{2}/{3}/{4}/", Party, Subsystem, Unit, Device, DeviceSet);
        }

        #region IEquatable
        public static bool operator ==(Sms1Address left, Sms1Address right) {
            if (ReferenceEquals(left, null)) {
                return ReferenceEquals(right, null);
            }
            return left.Equals(right);
        }

        // Defines the is not equal to operator.
        public static bool operator !=(Sms1Address left, Sms1Address right) {
            if (ReferenceEquals(left, null)) {
                return !ReferenceEquals(right, null);
            }
            return !left.Equals(right);
        }

        // This is the worker used for the sort...
        public Int32 CompareTo(Sms1Address obj) {
            int result = Party.CompareTo(obj.Party);
            if (result == 0) {
                result = Subsystem.CompareTo(obj.Subsystem);
                if (result == 0) {
                    result = Unit.CompareTo(obj.Unit);
                    if (result == 0) {
                        result = Device.CompareTo(obj.Device);
                        if (result == 0) {
                            result = DeviceSet.CompareTo(obj.DeviceSet);
                        }
                    }
                }
            }
            return result;
        }

        public Int32 CompareTo(object other) {
            Sms1Address temp = (Sms1Address)other;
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
        public bool Equals(Sms1Address otherobj) {
            if (ReferenceEquals(otherobj, null)) { return false; }
            if (Party == otherobj.Party) {
                if (Subsystem == otherobj.Subsystem) {
                    if (Unit == otherobj.Unit) {
                        if (Device == otherobj.Device) {
                            if (DeviceSet == otherobj.DeviceSet) {
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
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
            if (obj is Sms1Address)
                return this.Equals((Sms1Address)obj); ;
            return false;
        }

        //
        // Summary:
        //     Serves as a hash function for a particular type.
        //
        // Returns:
        //     A hash code for the current System.Object.
        public override Int32 GetHashCode() {
            return Hashing.Hash(Party, Subsystem, Unit, Device, DeviceSet);
        }
        #endregion
    }
}
