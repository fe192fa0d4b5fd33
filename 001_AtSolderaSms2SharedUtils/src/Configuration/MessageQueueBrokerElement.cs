/*
 * One message broker of a peer: its host, port, user, virtual host and the largest message it
 * takes, each stored in the element's indexer under its attribute key.
 */
using System.Configuration;

namespace At.Soldera.Sms2.Shared.Utils.Configuration
{
    public class MessageQueueBrokerElement : ConfigurationElement
    {
        [ConfigurationProperty("HostName", IsRequired = false)]
        public MessageQueueHostnameElement HostName
        {
            get { return (MessageQueueHostnameElement)this["HostName"]; }
            set { this["HostName"] = value; }
        }

        [ConfigurationProperty("Port", IsRequired = false, DefaultValue = 5672)]
        public int Port
        {
            get { return (int)this["Port"]; }
            set { this["Port"] = value; }
        }

        [ConfigurationProperty("UserName", IsRequired = false, DefaultValue = "")]
        public string UserName
        {
            get { return (string)this["UserName"]; }
            set { this["UserName"] = value; }
        }

        [ConfigurationProperty("VirtualHost", IsRequired = false, DefaultValue = "/")]
        public string VirtualHost
        {
            get { return (string)this["VirtualHost"]; }
            set { this["VirtualHost"] = value; }
        }

        [ConfigurationProperty("MaxMessageSize", IsRequired = false, DefaultValue = 65536L)]
        public long MaxMessageSize
        {
            get { return (long)this["MaxMessageSize"]; }
            set { this["MaxMessageSize"] = value; }
        }
    }
}
