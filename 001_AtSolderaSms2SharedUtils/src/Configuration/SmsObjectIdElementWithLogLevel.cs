/*
 * Extends the object id element with an optional logLevel attribute, so one element names both an
 * object and the level to use for it. An absent attribute reads as the string DEBUG.
 */
using System.Configuration;

namespace At.Soldera.Sms2.Shared.Utils.Configuration
{
    /// <summary>
    /// Element for SmsObjectId configuration. An element contains all important informations :
    /// - Customer
    /// - Site
    /// - Instance
    /// - Object
    /// - Version
    /// </summary>
    public class SmsObjectIdElementWithLogLevel : SmsObjectIdElement
    {
        [ConfigurationProperty("logLevel", IsRequired = false, DefaultValue = "DEBUG")]
        public string LogLevel
        {
            get
            {
                return (string)this["logLevel"];
            }
            set
            {
                this["logLevel"] = value;
            }
        }
    }
}
