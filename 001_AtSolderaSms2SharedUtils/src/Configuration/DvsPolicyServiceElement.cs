/*
 * Maps a config element holding only a required com child element, accessed through the base
 * indexer.
 */
using System.Configuration;

namespace At.Soldera.Sms2.Shared.Utils.Configuration
{
    public class DvsPolicyServiceElement : ConfigurationElement
    {
        [ConfigurationProperty("com", IsRequired = true)]
        public ComElement Com
        {
            get { return (ComElement)this["com"]; }
            set { this["com"] = value; }
        }
    }
}
