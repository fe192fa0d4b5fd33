using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using At.Soldera.Sms2.Shared.Utils;

namespace At.Soldera.Sms2.Shared.DrawDataAccessLayer {
    [Serializable]
    [DataContract]
    public struct StyleSheetId : IEquatable<StyleSheetId>, IComparable<StyleSheetId>, IComparable {
        [DataMember]
        public Int32 AddrSystem { get; set; }

        [DataMember]
        public Int32 ObjectTypeId { get; set; }

        [DataMember]
        public Int32 Set { get; set; }

        [DataMember]
        public Int32 AddrCustomer { get; set; }

        [DataMember]
        public Int32 Id { get; set; }

        [DataMember]
        public Int32 DeviceSet { get; set; }

        [DataMember]
        public String Text { get; set; }

        /// <summary>
        /// returns a string describing this StyleSheetId
        /// </summary>
        /// <returns></returns>
        public override string ToString() {
            return String.Format("system:{0}, objectId:{1}, set:{2}, customer:{3}, id:{4} - Text:{5}", AddrSystem, ObjectTypeId, Set, AddrCustomer, Id, Text);
        }

        #region IEquatable
        public static bool operator ==(StyleSheetId left, StyleSheetId right) {
            if (ReferenceEquals(left, null)) {
                return ReferenceEquals(right, null);
            }
            return left.Equals(right);
        }

        // Defines the is not equal to operator.
        public static bool operator !=(StyleSheetId left, StyleSheetId right) {
            if (ReferenceEquals(left, null)) {
                return !ReferenceEquals(right, null);
            }
            return !left.Equals(right);
        }

        // This is the worker used for the sort...
        public int CompareTo(StyleSheetId obj) {
            int result = AddrSystem.CompareTo(obj.AddrSystem);
            if (result == 0) {
                result = ObjectTypeId.CompareTo(obj.ObjectTypeId);
                if (result == 0) {
                    result = Set.CompareTo(obj.Set);
                    if (result == 0) {
                        result = AddrCustomer.CompareTo(obj.AddrCustomer);
                        if (result == 0) {
                            result = Id.CompareTo(obj.Id);
                        }
                    }
                }
            }
            return result;
        }

        public int CompareTo(object other) {
            StyleSheetId temp = (StyleSheetId)other;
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
        public bool Equals(StyleSheetId otherobj) {
            if (ReferenceEquals(otherobj, null)) { return false; }
            return (ObjectTypeId == otherobj.ObjectTypeId &&
                AddrSystem == otherobj.AddrSystem &&
                AddrCustomer == otherobj.AddrCustomer &&
                Set == otherobj.Set &&
                Id == otherobj.Id);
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
            if (obj is StyleSheetId)
                return Equals((StyleSheetId)obj);
            return false;
        }

        //
        // Summary:
        //     Serves as a hash function for a particular type.
        //
        // Returns:
        //     A hash code for the current System.Object.
        public override int GetHashCode() {
            return Hashing.Hash(AddrSystem, ObjectTypeId, AddrCustomer, Set, Id);
        }
        #endregion

    }

    /// <summary>
    /// a collection of graphic layers for the style sheets
    /// </summary>
    [Serializable]
    [DataContract]
    public struct StyleSheet {
        [DataMember]
        public StyleSheetId Id { get; set; }

        [DataMember]
        public Sms2Address GraphicSymbol { get; set; } // gSymbol

        [DataMember]
        public List<Sms2Address> GraphicLayers { get; set; } // gLayers

        public override string ToString() {
            return String.Format("Id:{0}, GraphicSymbol:{1}, GraphicLayers:{2}", Id, GraphicSymbol, GraphicLayers);
        }
    }
}
