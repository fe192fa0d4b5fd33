/*
 * Describes a service entry in configuration: a required wcf endpoint, an optional object
 * identifier, and two optional video timeline settings, a connection string and a count of days to
 * keep, all stored through the base indexer.
 */
using System.Configuration;

namespace At.Soldera.Sms2.Shared.Utils.Configuration
{
    public class EvalServiceElement : ConfigurationElement
    {
        [ConfigurationProperty("wcf", IsRequired = true)]
        public WcfElement Wcf
        {
            get { return (WcfElement)this["wcf"]; }
            set { this["wcf"] = value; }
        }

        [ConfigurationProperty("smsObjectId", IsRequired = false)]
        public SmsObjectIdElement SmsObjectId
        {
            get { return (SmsObjectIdElement)this["smsObjectId"]; }
            set { this["smsObjectId"] = value; }
        }

        [ConfigurationProperty("videotimelineconnectionstring", IsRequired = false)]
        public string VideoTimeLineMongoConnectionString
        {
            get { return (string)this["videotimelineconnectionstring"]; }
            set { this["videotimelineconnectionstring"] = value; }
        }

        /// <summary>
        /// No default is declared, so when the attribute is absent the int cast relies on the
        /// configuration system supplying the type's default of 0.
        /// </summary>
        [ConfigurationProperty("videotimelinedaystokeep", IsRequired = false)]
        public int VideoTimeLineDaysToKeep
        {
            get { return (int)this["videotimelinedaystokeep"]; }
            set { this["videotimelinedaystokeep"] = value; }
        }
    }
}
