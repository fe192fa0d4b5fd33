using System;
using System.Runtime.Serialization;
using At.Soldera.Sms2.Shared.DrawDataAccessLayer;
using At.Soldera.Sms2.Shared.Utils;

namespace At.Soldera.Sms2.Shared.DrawDataAccessLayer
{
    /// <summary>
    /// class carrying the Sms2 Address of an SmsObject
    /// which can also be used as the primary key for compare purposes
    /// </summary>
    [Serializable]
    [DataContract]
    public struct Sms2Segment : IEquatable<Sms2Segment>, IComparable<Sms2Segment>, IComparable
    {
        [DataMember]
        public Int32 AddrSystem { get; set; }

        [DataMember]
        public Int32 Customer { get; set; }

        [DataMember]
        public Int32 Site { get; set; }

        [DataMember]
        public Int32 Instance { get; set; }

        [DataMember]
        public String Item { get; set; }

        [DataMember]
        public Int32 ObjectTypeId { get; set; }

        [DataMember]
        public int SegmentSequence { get; set; }

        [DataMember]
        public String LocationText { get; set; }

        public bool IsSmsObjectIdEmpty {
            get {
                const int invalidAddrInt = 0;

                if (AddrSystem == invalidAddrInt &&
                    Customer == invalidAddrInt &&
                    Instance == invalidAddrInt &&
                    String.IsNullOrEmpty(Item) &&
                    ObjectTypeId == invalidAddrInt &&
                    Site == invalidAddrInt)
                    return true;

                return false;
            }
        }

        public Boolean CompareSmsObjectId(Int32 system, Int32 objectTypeId, Int32 customer, Int32 site, Int32 instance, String item) {
            return ((ObjectTypeId == objectTypeId) && (AddrSystem == system) && (Customer == customer) && (Site == site) && (Instance == instance) && (Item == item));
        }

        /// <summary>
        /// returns a string describing this Address
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            string addrstr = @"" + AddrSystem + "/" + ObjectTypeId + "/" + Customer + "/" + Site + "/" + Instance + "/" + (Item ?? "(null)");
            return string.Format("{0} - {1}", addrstr, SegmentSequence);
        }

        #region IEquatable
        public static bool operator==(Sms2Segment left, Sms2Segment right)
        {
            if (ReferenceEquals(left, null))
            {
                return ReferenceEquals(right, null);
            }
            return left.Equals(right);
        }

        // Defines the is not equal to operator.
        public static bool operator!=(Sms2Segment left, Sms2Segment right)
        {
            if (ReferenceEquals(left, null))
            {
                return !ReferenceEquals(right, null);
            }
            return !left.Equals(right);
        }

        // This is the worker used for the sort...
        public int CompareTo(Sms2Segment obj)
        {
            int result = AddrSystem.CompareTo(obj.AddrSystem);
            if (result == 0)
            {
                result = ObjectTypeId.CompareTo(obj.ObjectTypeId);
                if (result == 0)
                {
                    result = String.Compare(Item, obj.Item);
                    if (result == 0)
                    {
                        result = Instance.CompareTo(obj.Instance);
                        if (result == 0)
                        {
                            result = Site.CompareTo(obj.Site);
                            if (result == 0)
                            {
                                result = Customer.CompareTo(obj.Customer);
                                if (result == 0)
                                {
                                    result = SegmentSequence.CompareTo(obj.SegmentSequence);
                                }
                            }
                        }
                    }
                }

            }
            return result;
        }

        public int CompareTo(object other)
        {
            Sms2Segment temp = (Sms2Segment)other;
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
        public bool Equals(Sms2Segment otherobj)
        {
            if (ReferenceEquals(otherobj, null)) { return false; }
            if ((ObjectTypeId == otherobj.ObjectTypeId) && AddrSystem == otherobj.AddrSystem)
            {
                if (Customer.CompareTo(otherobj.Customer) == 0)
                {
                    if (Instance.CompareTo(otherobj.Instance) == 0)
                    {
                        if (Site.CompareTo(otherobj.Site) == 0)
                        {
                            if (SegmentSequence.CompareTo(otherobj.SegmentSequence) == 0)
                            {
                                if (Item == otherobj.Item)
                                {
                                    return true;
                                }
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
        public override bool Equals(object obj)
        {
            if (obj is Sms2Segment)
                return this.Equals((Sms2Segment)obj); ;
            return false;
        }

        //
        // Summary:
        //     Serves as a hash function for a particular type.
        //
        // Returns:
        //     A hash code for the current System.Object.
        public override int GetHashCode()
        {
            return Hashing.Hash(AddrSystem, ObjectTypeId, Customer, Site, Instance, Item, SegmentSequence);
        }
        #endregion
    }


 
}
