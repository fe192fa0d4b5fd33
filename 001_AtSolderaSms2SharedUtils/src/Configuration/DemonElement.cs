/*
 * Two configuration elements that each require an smsObjectId child; the central one also carries
 * an optional integer echoTimeoutDumpThreshold.
 */
using System.Configuration;

namespace At.Soldera.Sms2.Shared.Utils.Configuration
{
	public class DemonElement : ConfigurationElement
    {
        [ConfigurationProperty("smsObjectId", IsRequired = true)]
        public SmsObjectIdElement SmsObjectId
        {
            get { return (SmsObjectIdElement)this["smsObjectId"]; }
            set { this["smsObjectId"] = value; }
        }
    }
	public class CentralElement : ConfigurationElement
	{
		[ConfigurationProperty("smsObjectId", IsRequired = true)]
		public SmsObjectIdElement SmsObjectId
		{
			get { return (SmsObjectIdElement)this["smsObjectId"]; }
			set { this["smsObjectId"] = value; }
		}

        /// <summary>
        /// Reads as 0 when the attribute is omitted; the value is parsed as an int, so a
        /// non-numeric value makes reading the configuration throw.
        /// </summary>
        [ConfigurationProperty("echoTimeoutDumpThreshold", IsRequired = false, DefaultValue = 0)]
        public int EchoTimeoutDumpThreshold
        {
            get { return (int)this["echoTimeoutDumpThreshold"]; }
            set { this["echoTimeoutDumpThreshold"] = value; }
        }
    }
}
