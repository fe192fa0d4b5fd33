/*
 * Groups the Ssd settings of the main configuration section: an object id, generic settings, and
 * an object id with a log level used for muting logging. Each child is a nested XML element.
 * Reading an absent one returns an element holding defaults, not null.
 */
using System.Configuration;

namespace At.Soldera.Sms2.Shared.Utils.Configuration
{
    public class SsdElement : ConfigurationElement
    {
        [ConfigurationProperty("smsObjectId", IsRequired = false)]
        public At.Soldera.Sms2.Shared.Utils.Configuration.SmsObjectIdElement SmsObjectId
        {
            get
            {
                return (SmsObjectIdElement) this["smsObjectId"];
            }
            set
            {
                this["smsObjectId"] = value;
            }
        }

        [ConfigurationProperty("generic", IsRequired = false)]
        public SsdGenericElement Generic
        {
            get
            {
                return (SsdGenericElement) this["generic"];
            }
            set
            {
                this["generic"] = value;
            }
        }
        /// <summary>
        /// Uses the log-level variant of the id element, so logLevel reads as DEBUG when the
        /// attribute is absent.
        /// </summary>
        [ConfigurationProperty("enableMutingLog", IsRequired = false)]
        public SmsObjectIdElementWithLogLevel EnableMutingLog
        {
            get
            {
                return (SmsObjectIdElementWithLogLevel)this["enableMutingLog"];
            }
            set
            {
                this["enableMutingLog"] = value;
            }
        }

    }
}
