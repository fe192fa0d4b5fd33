/*
 * Maps one subsystem entry holding two integer codes, sms2system and sms1system, and an optional
 * string sms1systemHex defaulting to "0".
 */
namespace At.Soldera.Sms2.Shared.Utils.Configuration
{
    using System.Configuration;

    public class SubsystemElement : ConfigurationElement
    {
        [ConfigurationProperty("sms2system", DefaultValue = 0, IsRequired = true, IsKey = true)]
        public int Sms2SystemCode
        {
            get { return (int)this["sms2system"]; }
            set { this["sms2system"] = value; }
        }

        [ConfigurationProperty("sms1system", DefaultValue = 0, IsRequired = true, IsKey = true)]
        public int Sms1SystemCode
        {
            get { return (int)this["sms1system"]; }
            set { this["sms1system"] = value; }
        }

        /// <summary>
        /// Nothing here derives this string from Sms1SystemCode, so the two values stay in step
        /// only as far as the config file keeps them so.
        /// </summary>
        [ConfigurationProperty("sms1systemHex", DefaultValue = "0", IsRequired = false, IsKey = false)]
        public string Sms1SystemCodeHex
        {
            get { return (string)this["sms1systemHex"]; }
            set { this["sms1systemHex"] = value; }
        }
    }
}
