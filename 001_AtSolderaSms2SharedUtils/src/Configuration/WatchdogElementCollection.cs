/*
 * Collects watchdog entries keyed by their executable's path plus parameters, so one program may
 * appear several times with different parameters but not twice identically. The collection element
 * also carries its own required wcf and smsObjectId children.
 */
using System.Configuration;

namespace At.Soldera.Sms2.Shared.Utils.Configuration
{
    public class WatchdogElementCollection : ConfigurationElementCollection
    {
        protected override ConfigurationElement CreateNewElement()
        {
            return new WatchdogElement();
        }

        protected override object GetElementKey(ConfigurationElement element)
        {
            // Computing the key reads FullName, which normalizes the stored directory with a
            // trailing backslash.
            return ((WatchdogElement)element).Executable.Key;
        }

        [ConfigurationProperty("wcf", IsRequired = true)]
        public WcfElement Wcf
        {
            get { return (WcfElement)this["wcf"]; }
            set { this["wcf"] = value; }
        }

        [ConfigurationProperty("smsObjectId", IsRequired = true)]
        public SmsObjectIdElement SmsObjectId
        {
            get { return (SmsObjectIdElement)this["smsObjectId"]; }
            set { this["smsObjectId"] = value; }
        }
    }
}
