/*
 * Wraps a single required string attribute named value, which also acts as the element's key, so
 * the element can serve in string lists.
 */
using System.Configuration;

namespace At.Soldera.Sms2.Shared.Utils.Configuration
{
    /// <summary>
    /// Element that really only contains one string value.
    /// </summary>
    public class StringElement : ConfigurationElement
    {
        [ConfigurationProperty("value", IsRequired = true, IsKey = true)]
        public string Value
        {
            get { return (string)this["value"]; }
            set { this["value"] = value; }
        }
    }
}
