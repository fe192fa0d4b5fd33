namespace At.Soldera.Sms2.Shared.Utils.Ldap
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Xml;
    using System.Xml.Serialization;

    /// <summary>
    /// Domain controll information used for computer authentication.
    /// </summary>
    [Serializable]
    public class Domains
    {
        #region Static Serialization

        /// <summary>
        /// Serializer object.
        /// </summary>
        private static readonly XmlSerializer Serializer = new XmlSerializer(typeof(Domains));

        /// <summary>
        /// Populate a string respresentation of the <see cref="Domains"/> class.
        /// </summary>
        /// <param name="domains">The <see cref="Domains"/> instance.</param>
        /// <returns>A serialized string version of the object.</returns>
        public static string ToString(Domains domains)
        {
            try
            {
                using (MemoryStream writer = new MemoryStream())
                using (XmlWriter xmlWriter = new XmlTextWriter(writer, Encoding.UTF8) { Formatting = Formatting.Indented })
                {
                    Serializer.Serialize(xmlWriter, domains);
                    return Encoding.UTF8.GetString(writer.GetBuffer().Take((int)writer.Length).ToArray());
                }
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Populate <see cref="Domains"/> based on a string representation.
        /// </summary>
        /// <param name="xml">A serialized <see cref="Domains"/> object.</param>
        /// <returns>The deserialized instance.</returns>
        public static Domains FromString(string xml)
        {
            try
            {
                using (MemoryStream reader = new MemoryStream(Encoding.UTF8.GetBytes(xml)))
                {
                    return Serializer.Deserialize(reader) as Domains ?? new Domains();
                }
            }
            catch
            {
                return new Domains();
            }
        }

        #endregion

        /// <summary>
        /// Gets or sets the collection of domains.
        /// </summary>
        public List<Domain> Items { get; set; }

        /// <summary>
        /// Gets the <see cref="Domain"/> with specified index.
        /// </summary>
        /// <value>The index that's used to find the <see cref="Domain"/></value>
        public Domain this[int domainNumber]
        {
            get { return Items.FirstOrDefault(d => d.Index == domainNumber); }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Domains"/> class.
        /// </summary>
        public Domains()
        {
            Items = new List<Domain>();
        }

        /// <summary>
        /// Adds a domain controll.
        /// </summary>
        /// <param name="domain">A DC.</param>
        public void Add(Domain domain)
        {
            Items.Add(domain);
        }

        /// <summary>
        /// Adds the range.
        /// </summary>
        /// <param name="domain">A collection of <see cref="Domain"/> objects.</param>
        public void AddRange(IEnumerable<Domain> domain)
        {
            Items.AddRange(domain);
        }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>A string that represents this instance.</returns>
        public override string ToString()
        {
            return ToString(this);
        }
    }
}
