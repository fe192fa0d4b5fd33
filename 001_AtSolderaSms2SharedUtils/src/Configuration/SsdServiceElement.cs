/*
 * Holds the WCF settings of the Ssd service in a nested wcf element. It is required, so an
 * SsdService element written without it fails to load.
 */
using System.Configuration;

namespace At.Soldera.Sms2.Shared.Utils.Configuration
{
    public class SsdServiceElement : ConfigurationElement
    {
        [ConfigurationProperty("wcf", IsRequired = true)]
        public WcfElement Wcf
        {
            get
            {
                return (WcfElement) this["wcf"];
            }
            set
            {
                this["wcf"] = value;
            }
        }
    }
}
