/*
 * The host name of a peer or broker. ResultingHostname is the configured name, or this machine's
 * name when none is configured.
 */
using System;
using System.Configuration;

namespace At.Soldera.Sms2.Shared.Utils.Configuration
{
    public class MessageQueueHostnameElement : ConfigurationElement
    {
        [ConfigurationProperty("Name", IsRequired = false, DefaultValue = "")]
        public string Name
        {
            get { return (string)this["Name"]; }
            set { this["Name"] = value; }
        }

        public string ResultingHostname
        {
            get { return string.IsNullOrEmpty(Name) ? Environment.MachineName : Name; }
        }
    }
}
