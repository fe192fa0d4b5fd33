/*
 * The preferred decoders of a video element, keyed by their Guid.
 */
using System.Configuration;

namespace At.Soldera.Sms2.Shared.Utils.Configuration
{
    public class VideoDecoderConfigurationElementCollection : ConfigurationElementCollection
    {
        protected override ConfigurationElement CreateNewElement()
        {
            return new VideoDecoderConfigurationElement();
        }

        protected override object GetElementKey(ConfigurationElement element)
        {
            return ((VideoDecoderConfigurationElement)element).Guid;
        }
    }
}
