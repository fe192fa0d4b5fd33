namespace At.Soldera.Sms2.Shared.Utils.Ldap
{
    using System;
    using System.Xml;
    using System.Xml.Serialization;

    using At.Soldera.Sms2.Shared.Utils.Security;

    /// <summary>
    /// Domain controll information used for computer authentication.
    /// </summary>
    [Serializable]
    public class Domain
    {
        /// <summary>
        /// Gets or sets the domain index.
        /// </summary>
        [XmlAttribute]
        public int Index { get; set; }

        /// <summary>
        /// Gets or sets the domain name.
        /// </summary>
        [XmlIgnore]
        public string Name
        {
            get
            {
                return EncryptedName != null ? Secu.Decode(EncryptedName) : string.Empty;
            }

            set
            {
                EncryptedName = Secu.Encode(value);
            }
        }

        /// <summary>
        /// Gets or sets the domain container.
        /// </summary>
        [XmlIgnore]
        public string Container
        {
            get
            {
                return EncryptedContainer != null ? Secu.Decode(EncryptedContainer) : string.Empty;
            }

            set
            {
                EncryptedContainer = Secu.Encode(value);
            }
        }

        /// <summary>
        /// Gets or sets the domain login.
        /// </summary>
        [XmlIgnore]
        public string Login
        {
            get
            {
                return EncryptedLogin != null ? Secu.Decode(EncryptedLogin) : string.Empty;
            }

            set
            {
                EncryptedLogin = Secu.Encode(value);
            }
        }

        /// <summary>
        /// Gets or sets the domain password.
        /// </summary>
        [XmlIgnore]
        public string Password
        {
            get
            {
                return EncryptedPassword != null ? Secu.Decode(EncryptedPassword) : string.Empty;
            }

            set
            {
                EncryptedPassword = Secu.Encode(value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the domain is disabled.
        /// </summary>
        [System.ComponentModel.DefaultValue(false)]
        [XmlAttribute]
        public bool Disabled { get; set; }

        /// <summary>
        /// Gets or sets the encrypted name of the domain.
        /// </summary>
        [XmlElement("p1")]
        public string EncryptedName { get; set; }

        /// <summary>
        /// Gets or sets the encrypted container name of the domain.
        /// </summary>
        [XmlElement("p2")]
        public string EncryptedContainer { get; set; }

        /// <summary>
        /// Gets or sets the encrypted login of the domain.
        /// </summary>
        [XmlElement("p3")]
        public string EncryptedLogin { get; set; }

        /// <summary>
        /// Gets or sets the encrypted password of the domain.
        /// </summary>
        [XmlElement("p4")]
        public string EncryptedPassword { get; set; }
    }
}
