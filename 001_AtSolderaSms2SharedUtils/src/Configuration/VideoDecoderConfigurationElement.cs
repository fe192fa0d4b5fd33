/*
 * Describes one decoder entry in configuration: a codec, a name, an identifying Guid and an
 * optional FourCC string, each stored in the base ConfigurationElement indexer under its attribute
 * key. Loading fails when any of the three required attributes is missing, while fourCC reads null
 * when it is absent.
 */
using System;
using System.Configuration;
using System.Diagnostics.CodeAnalysis;

namespace At.Soldera.Sms2.Shared.Utils.Configuration
{
    public class VideoDecoderConfigurationElement : ConfigurationElement
    {
        [ConfigurationProperty("codec", IsRequired = true)]
        public CodecInformation Codec
        {
            get
            {
                return (CodecInformation)this["codec"];
            }
            set
            {
                this["codec"] = value;
            }
        }

        [ConfigurationProperty("name", IsRequired = true)]
        public String Name
        {
            get
            {
                return (String)this["name"];
            }
            set
            {
                this["name"] = value;
            }
        }

        /// <summary>
        /// The configuration system converts the attribute text to a Guid when the element is
        /// loaded. Text it cannot parse is reported as a configuration error rather than in this
        /// getter.
        /// </summary>
        [ConfigurationProperty("guid", IsRequired = true)]
        public Guid Guid
        {
            get
            {
                return (Guid)this["guid"];
            }
            set
            {
                this["guid"] = value;
            }
        }

        [ConfigurationProperty("fourCC", IsRequired = false, DefaultValue = null)]
        public String FourCC
        {
            get
            {
                return (String)this["fourCC"];
            }
            set
            {
                this["fourCC"] = value;
            }
        }
    }
}
