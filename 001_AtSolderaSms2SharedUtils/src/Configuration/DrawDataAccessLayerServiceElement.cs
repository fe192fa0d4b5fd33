/*
 * Maps a config element whose only content is a required wcf child element, read and written
 * through the base indexer.
 */
namespace At.Soldera.Sms2.Shared.Utils.Configuration
{
    using System.Configuration;

    public class DrawDataAccessLayerServiceElement : ConfigurationElement
    {
        [ConfigurationProperty("wcf", IsRequired = true)]
        public WcfElement Wcf
        {
            get { return (WcfElement)this["wcf"]; }
            set { this["wcf"] = value; }
        }
    }
}
