/*
 * Describes a Windows user domain whose name, container, login and password are held only in
 * encoded form. The plain properties encode through Secu on set and decode on get. Only the
 * Encrypted members, Index and Disabled are data members. The static Local value is recognised by
 * IsLocalDomain from its decoded name and container.
 */
using At.Soldera.Sms2.Shared.Utils.Security;
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace At.Soldera.Sms2.Shared.DrawDataAccessLayer
{
    /// <summary>
    /// Represents the Domain of a Windows User 
    /// </summary>
    [Serializable]
    [DataContractAttribute]
    public struct UserDomain
    {
        /// <summary>
        /// The two names used here are const, so they are available even though they are declared
        /// below this static initializer.
        /// </summary>
        public static UserDomain Local = new UserDomain
                                         {
                                             Container = LocalContainer,
                                             Name = LocalName
                                         };

        private const string LocalName = "Local";

        private const string LocalContainer = "LocalContainer";

        public bool IsLocalDomain
        {
            // Compares decoded values only, so any instance with these two strings counts as
            // local, whatever its Index, login or password.
            get { return Container == LocalContainer && Name == LocalName; }
        }

        [DataMemberAttribute]
        public int Index { get; set; }

        [DataMemberAttribute]
        public bool Disabled { get; set; }

        /// <summary>
        /// XmlIgnore keeps XML serialization to the encoded fields, so plain values are not written
        /// out.
        /// </summary>
        [XmlIgnore]
        public string Name
        {
            get
            {
                // A field that was never set decodes to an empty string rather than null.
                return (EncryptedName != null) ? Secu.Decode(EncryptedName) : string.Empty;
            }

            set
            {
                EncryptedName = Secu.Encode(value);
            }
        }

        [XmlIgnore]
        public string Container
        {
            get
            {
                return (EncryptedContainer != null) ? Secu.Decode(EncryptedContainer) : string.Empty;
            }

            set
            {
                EncryptedContainer = Secu.Encode(value);
            }
        }

        [XmlIgnore]
        public string Login
        {
            get
            {
                return (EncryptedLogin != null) ? Secu.Decode(EncryptedLogin) : string.Empty;
            }

            set
            {
                EncryptedLogin = Secu.Encode(value);
            }
        }

        [XmlIgnore]
        public string Password
        {
            get
            {
                return (EncryptedPassword != null) ? Secu.Decode(EncryptedPassword) : string.Empty;
            }

            set
            {
                EncryptedPassword = Secu.Encode(value);
            }
        }

        [DataMemberAttribute]
        public string EncryptedName { get; set; }

        [DataMemberAttribute]
        public string EncryptedContainer { get; set; }

        [DataMemberAttribute]
        public string EncryptedLogin { get; set; }

        [DataMemberAttribute]
        public string EncryptedPassword { get; set; }

        public override string ToString()
        {
            // Shows the decoded values, for example "Local/LocalContainer" for Local.
            return Name + "/" + Container;
        }
    }
}
