/*
 * Configuration element holding two switches, a profile name and a test level, read from the
 * attributes useNew, writeProfile, profile and testlevel. Each getter starts from the same default
 * that its ConfigurationProperty declares and falls back to it if reading or casting the stored
 * value throws, so a bad entry yields the default instead of an exception. Setters write straight
 * into the element's property collection.
 */
using System;
using System.Configuration;

namespace At.Soldera.Sms2.Shared.Utils.Configuration
{
	public class DasRefactorElement : ConfigurationElement
	{

        [ConfigurationProperty("useNew", IsRequired = false, DefaultValue = false)]
        public bool UseNew
        {
            get
            {
                bool ret = false;
                try
                {
                    // The indexer returns the converted attribute value, or the declared default
                    // false when the attribute is absent.
                    ret = (bool)this["useNew"];
                }
                catch (Exception ex)
                {
                }
                return ret;
            }
            set { this["useNew"] = value; }
        }

        [ConfigurationProperty("writeProfile", IsRequired = false, DefaultValue = false)]
        public bool WriteProfile
        {
            get
            {
                bool ret = false;
                try
                {
                    // Same pattern as UseNew: a failed read or cast leaves ret at false.
                    ret = (bool)this["writeProfile"];
                }
                catch (Exception ex)
                {
                }
                return ret;
            }
            set { this["writeProfile"] = value; }
        }

        [ConfigurationProperty("profile", IsRequired = false, DefaultValue = "DASProfiling")]
        public string Profile
        {
            get
            {
                // The local default matches the declared DefaultValue. It is only used when the
                // read throws, because an absent attribute already yields "DASProfiling" from the
                // indexer.
                string ret = "DASProfiling";
                try
                {
                    ret = (string)this["profile"];
                }
                catch (Exception ex)
                {
                }
                return ret;
            }
            set { this["profile"] = value; }
        }

        [ConfigurationProperty("testlevel", IsRequired = false, DefaultValue = UInt64.MaxValue)]
        public UInt64 TestLevel
        {
            get
            {
                // Starts from UInt64.MaxValue, the same value declared as DefaultValue, so a
                // failed cast and a missing attribute both give the same result.
                UInt64 ret = UInt64.MaxValue;
                try
                {
                    ret = (UInt64)this["testlevel"];
                }
                catch (Exception ex)
                {
                }
                return ret;
            }
            set { this["testlevel"] = value; }
        }

	}
}
