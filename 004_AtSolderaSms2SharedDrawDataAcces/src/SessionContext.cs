/*
 * Names a session context and gives it value semantics. Equality, hashing and ordering all depend
 * on Name alone, so separate instances with the same name act as one key.
 */
using System;
using System.Runtime.Serialization;

namespace At.Soldera.Sms2.Shared.DrawDataAccessLayer
{
    /// <summary>
    /// Can represents different types of session contexts eg:
    /// "Manage" or "Operate" Context.
    /// </summary>
    [Serializable]
    [DataContractAttribute]
    public class SessionContext : IEquatable<SessionContext>, IComparable<SessionContext>, IComparable
    {
        public SessionContext(string name)
        {
            this.Name = name;
        }

        [DataMemberAttribute]
        public string Name { get; private set; }

        public override string ToString()
        {
            return string.Format("SessionContext {0}", Name);
        }

        public static bool operator ==(SessionContext left, SessionContext right)
        {
            // Two nulls are equal, and a null left operand never reaches Equals, so no null
            // dereference occurs.
            if (ReferenceEquals(left, null)) return ReferenceEquals(right, null);
            return left.Equals(right);
        }

        public static bool operator !=(SessionContext left, SessionContext right)
        {
            if (ReferenceEquals(left, null)) return !ReferenceEquals(right, null);
            return !left.Equals(right);
        }

        public int CompareTo(SessionContext obj)
        {
            // Ordinal comparison orders by character code, so "B" (66) sorts before "a" (97); a
            // null obj throws when its Name is read.
            return string.CompareOrdinal(Name, obj.Name);
        }

        public int CompareTo(object other)
        {
            // A non-SessionContext argument makes this cast throw InvalidCastException, so the
            // check below is reached only for null.
            var address = (SessionContext)other;
            if (address == null)
                throw new ArgumentException("Object is not a SessionContext");
            return this.CompareTo(address);
        }

        public bool Equals(SessionContext otherobj)
        {
            if (ReferenceEquals(otherobj, null)) return false;
            // String equality is ordinal and case-sensitive, so it agrees with CompareTo returning
            // zero.
            return this.Name == otherobj.Name;
        }

        public override bool Equals(object obj)
        {
            return (obj is SessionContext) && Equals((SessionContext)obj);
        }

        public override int GetHashCode()
        {
            // Hashing the same Name that Equals compares keeps equal contexts in the same hash
            // bucket.
            return Name.GetHashCode();
        }
    }
}
