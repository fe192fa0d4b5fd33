/*
 * Describes thumbnail triggers in configuration. A thumbnail element holds an optional collection
 * of triggers, and each trigger extends the sms object id element with an optional collection of
 * URI elements. Both collections use each element itself as its key; AllIds casts the elements
 * each collection enumerates and returns every configured entry as an array.
 */
using System.Configuration;
using System.Linq;

namespace At.Soldera.Sms2.Shared.Utils.Configuration
{
    [ConfigurationCollection(typeof(UriElement))]
    public class UriElementCollection : ConfigurationElementCollection
    {
        /// <summary>
        /// The collection enumerates its elements, so casting them yields the configured
        /// UriElement objects.
        /// </summary>
        public UriElement[] AllIds { get { return this.Cast<UriElement>().ToArray(); } }

        protected override ConfigurationElement CreateNewElement()
        {
            return new UriElement();
        }
        protected override object GetElementKey(ConfigurationElement element)
        {
            // The element is its own key, so no separate identifying attribute is needed.
            return (UriElement)element;
        }
    }

    public class UriElement : ConfigurationElement
    {
        [ConfigurationProperty("uri", IsRequired = true, DefaultValue = "")]
        public System.Uri Uri
        {
            get { return (System.Uri)this["uri"]; }
            set { this["uri"] = value; }
        }
    }

    [ConfigurationCollection(typeof(SmsObjectIdElement))]
    public class ThumbnailTriggerCollection : ConfigurationElementCollection
    {
        public ThumbnailTriggerElement[] AllIds { get { return this.Cast<ThumbnailTriggerElement>().ToArray(); } }

        protected override ConfigurationElement CreateNewElement()
        {
            return new ThumbnailTriggerElement();
        }
        protected override object GetElementKey(ConfigurationElement element)
        {
            return (ThumbnailTriggerElement)element;
        }
    }
    
    /// <summary>
    /// Inherits the sms object id properties and adds the list of URIs tied to this trigger.
    /// </summary>
    public class ThumbnailTriggerElement : SmsObjectIdElement
    {
        [ConfigurationProperty("uris", IsRequired = false)]
        public UriElementCollection Uris
        {
            get { return (UriElementCollection)this["uris"]; }
            set { this["uris"] = value; }
        }
    }

    public class ThumbnailElement : ConfigurationElement
    {
        [ConfigurationProperty("thumbnailTriggers", IsRequired = false)]
        public ThumbnailTriggerCollection ThumbnailTriggers
        {
            get { return (ThumbnailTriggerCollection)this["thumbnailTriggers"]; }
            set { this["thumbnailTriggers"] = value; }
        }
    }
}
