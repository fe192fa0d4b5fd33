/*
 * Holds a message render service's settings: a required wcf endpoint child and an optional
 * smsObjectId child, each kept in the base property bag under its attribute name.
 */
using System.Configuration;

namespace At.Soldera.Sms2.Shared.Utils.Configuration
{
    public class MsgRenderServiceElement : ConfigurationElement
    {
        [ConfigurationProperty("wcf", IsRequired = true)]
        public WcfElement Wcf
        {
            get { return (WcfElement)this["wcf"]; }
            set { this["wcf"] = value; }
        }

        /// <summary>
        /// When the child is omitted, the framework still supplies a default SmsObjectIdElement
        /// rather than null.
        /// </summary>
        [ConfigurationProperty("smsObjectId", IsRequired = false)]
        public SmsObjectIdElement SmsObjectId
        {
            get { return (SmsObjectIdElement)this["smsObjectId"]; }
            set { this["smsObjectId"] = value; }
        }
    }
}
