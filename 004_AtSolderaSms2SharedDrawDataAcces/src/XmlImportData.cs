/*
 * Tracks one XML import job through its lifecycle. It is created with its type, source, user,
 * node, payload and Guid. ImportStarted moves it from Created to Running, and ImportEnded moves it
 * to Ended and records an optional error. Equality, ordering and hashing rest on Id only.
 * IsTimedOut checks the age since creation, whatever the current state.
 */
using System;
using System.Runtime.Serialization;

namespace At.Soldera.Sms2.Shared.DrawDataAccessLayer
{
    /// <summary>
    /// Represents any xml imports
    /// </summary>
    [Serializable]
    [DataContractAttribute]
    public class XmlImportData : IEquatable<XmlImportData>, IComparable<XmlImportData>, IComparable
    {
        /// <summary>
        /// Age limit in seconds used by IsTimedOut; it is static and not readonly, so all instances
        /// share it.
        /// </summary>
        private static int TIMEOUT_SEC = 600;

        [DataMemberAttribute]
        private XmlImportState currentState;

        public XmlImportData(int importType, Sms2Address importSource, string importUser, string importNode, string importData, Guid id)
        {
            this.ImportType = importType;
            this.ImportSource = importSource;
            this.ImportUser = importUser;
            this.ImportNode = importNode;
            this.ImportData = importData;
            this.Id = id;

            // Set to null until someone sets it
            this.ErrorMessage = null;
            this.currentState = XmlImportState.Created;
            // IsTimedOut also reads UtcNow, so both sides of its subtraction use the same clock
            // basis.
            this.Created = DateTime.UtcNow;
        }

        [DataMemberAttribute]
        public int ImportType { get; private set; }

        [DataMemberAttribute]
        public Sms2Address ImportSource { get; private set; }

        [DataMemberAttribute]
        public string ImportUser { get; private set; }

        [DataMemberAttribute]
        public string ImportNode { get; private set; }

        [DataMemberAttribute]
        public string ImportData { get; private set; }

        [DataMemberAttribute]
        public Guid Id { get; private set; }

        [DataMemberAttribute]
        public string ErrorMessage { get; private set; }

        [DataMemberAttribute]
        public DateTime Created { get; private set; }

        public bool ImportEndedInError
        {
            // Ended with a null error means success, and any non-null error, even an empty one,
            // means failure.
            get { return this.currentState == XmlImportState.Ended && this.ErrorMessage != null; }
        }

        public XmlImportState XmlImportState
        {
            get { return this.currentState; }
        }

        public bool IsTimedOut
        {
            get
            {
                // Created at 10:00:00 UTC, this is true at 10:10:01 (601 > 600), but still false
                // at exactly 10:10:00.
                return (DateTime.UtcNow - this.Created).TotalSeconds > TIMEOUT_SEC;
            }
        }

        public void ImportStarted()
        {
            // Sets Running without checking the prior state.
            this.currentState = XmlImportState.Running;
        }

        public void ImportEnded(string error)
        {
            this.currentState = XmlImportState.Ended;
            this.ErrorMessage = error;
        }

        public override string ToString()
        {
            // The placeholders are not in argument order: {4} is the Id and is printed first.
            return string.Format(
                "Id: {4} - ImportType: {0} - Source : {1} - User: {2} - ImportNode: {3} - State : {5} (error: {6})",
                this.ImportType,
                this.ImportSource,
                this.ImportUser,
                this.ImportNode,
                this.Id,
                this.currentState,
                this.ErrorMessage);
        }

        public static bool operator ==(XmlImportData left, XmlImportData right)
        {
            if (ReferenceEquals(left, null)) return ReferenceEquals(right, null);
            return left.Equals(right);
        }

        public static bool operator !=(XmlImportData left, XmlImportData right)
        {
            if (ReferenceEquals(left, null)) return !ReferenceEquals(right, null);
            return !left.Equals(right);
        }

        public int CompareTo(XmlImportData obj)
        {
            // Orders by Guid only; a null obj throws when its Id is read.
            int result = this.Id.CompareTo(obj.Id);
            return result;
        }

        public int CompareTo(object other)
        {
            // A non-XmlImportData argument makes the cast throw InvalidCastException; null passes
            // through to the typed overload.
            var address = (XmlImportData)other;
            return this.CompareTo(address);
        }

        public bool Equals(XmlImportData otherobj)
        {
            if (ReferenceEquals(otherobj, null)) return false;
            return this.Id == otherobj.Id;
        }

        public override bool Equals(object obj)
        {
            return (obj is XmlImportData) && Equals((XmlImportData)obj);
        }

        public override int GetHashCode()
        {
            // Hashes only the Id, which matches Equals comparing only the Id.
            return Utils.Hashing.Hash(Id);
        }
    }
}
