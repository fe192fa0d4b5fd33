/*
 * Maps one peer entry of the application configuration onto typed properties that
 * System.Configuration fills when the enclosing section is loaded. Each property reads and writes
 * the element's value store through the indexer, under the key named in its ConfigurationProperty
 * attribute, so the attribute string and the getter and setter keys must match. Only Broker is
 * required; every other entry is optional.
 */
using System.Configuration;
using System.Reflection;
using log4net;

namespace At.Soldera.Sms2.Shared.Utils.Configuration
{
    public class MessageQueuePeerElement : ConfigurationElement
    {
        /// <summary>
        /// Logger named for this class, taken by reflection from the current method's declaring
        /// type.
        /// </summary>
        public static readonly ILog Logger = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);
        #region Attributes

        /// <summary>
        /// Reads as false when the attribute is omitted, so a peer uses the WCF binding only if it
        /// sets this explicitly.
        /// </summary>
        [ConfigurationProperty("UseWCFBinding", IsRequired = false, DefaultValue = false)]
        public bool UseWCFBinding
        {
            get
            {
                return ((bool)(this["UseWCFBinding"]));
            }
            set
            {
                this["UseWCFBinding"] = value;
            }
        }

        [ConfigurationProperty("Name", IsRequired = false, DefaultValue = "")]
        public string Name
        {
            get
            {
                return ((string)(this["Name"]));
            }
            set
            {
                this["Name"] = value;
            }
        }

        #endregion

        #region Elements

        [ConfigurationProperty("HostName", IsRequired = false)]
        public MessageQueueHostnameElement HostName
        {
            get
            {
                return ((MessageQueueHostnameElement)(this["HostName"]));
            }
            set
            {
                this["HostName"] = value;
            }
        }

        /// <summary>
        /// Role and SubRole both default to CLIENT and accept any string, because no validator
        /// limits them to client or server values.
        /// </summary>
        [ConfigurationProperty("Role", IsRequired = false, DefaultValue = "CLIENT")]
        public string Role
        {
            get
            {
                return (string)this["Role"];
            }
            set
            {
                this["Role"] = value;
            }
        }

        [ConfigurationProperty("SubRole", IsRequired = false, DefaultValue = "CLIENT")]
        public string SubRole
        {
            get
            {
                return (string)this["SubRole"];
            }
            set
            {
                this["SubRole"] = value;
            }
        }

        /// <summary>
        /// Required, so loading a peer without a Broker entry fails with a
        /// ConfigurationErrorsException.
        /// </summary>
        [ConfigurationProperty("Broker", IsRequired = true)]
        public MessageQueueBrokerElement Broker
        {
            get
            {
                return (MessageQueueBrokerElement)this["Broker"];
            }
            set
            {
                this["Broker"] = value;
            }
        }

        /// <summary>
        /// The two cluster nodes are optional brokers of the same element type as Broker, and they
        /// are read the same way.
        /// </summary>
        [ConfigurationProperty("ClusterNode1", IsRequired = false)]
        public MessageQueueBrokerElement ClusterNode1
        {
            get
            {
                return (MessageQueueBrokerElement)this["ClusterNode1"];
            }
            set
            {
                this["ClusterNode1"] = value;
            }
        }

        [ConfigurationProperty("ClusterNode2", IsRequired = false)]
        public MessageQueueBrokerElement ClusterNode2
        {
            get
            {
                return (MessageQueueBrokerElement)this["ClusterNode2"];
            }
            set
            {
                this["ClusterNode2"] = value;
            }
        }

        #endregion
    }
}
