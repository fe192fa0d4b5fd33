/*
 * Configures replication targets. Each element pairs a required wcf endpoint, exposed as
 * DataAccessService, with a required collection of target connection strings, and the collection
 * keys its entries by that endpoint's ServerIp.
 */
using System.Configuration;

namespace At.Soldera.Sms2.Shared.Utils.Configuration
{
    public class DvsReplicateElement : ConfigurationElement
    {
        [ConfigurationProperty("wcf", IsRequired = true)]
        public WcfElement DataAccessService
        {
            get { return (WcfElement)this["wcf"]; }
            set { this["wcf"] = value; }
        }

        [ConfigurationProperty("targetConnectionString", IsRequired = true)]
        public StringElementCollection ConnectionString
        {
            get { return (StringElementCollection)this["targetConnectionString"]; }
            set { this["targetConnectionString"] = value; }
        }
    }

    public class DvsReplicateElementCollection : ConfigurationElementCollection
    {
        protected override ConfigurationElement CreateNewElement()
        {
            return new DvsReplicateElement();
        }
        protected override object GetElementKey(ConfigurationElement element)
        {
            // Entries are keyed by ServerIp alone, so two targets sharing a server address collide
            // even if their other settings differ.
            return ((DvsReplicateElement)element).DataAccessService.ServerIp;
        }
    }
}
