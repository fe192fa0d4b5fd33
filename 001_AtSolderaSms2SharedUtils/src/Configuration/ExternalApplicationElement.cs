/*
 * Lists external programs in configuration. Each entry needs a mode, a path and a text, and may
 * set isembedded, which defaults to true, and args, which defaults to empty. The collection uses
 * each element itself as its key, so AllIds returns every configured entry as an array.
 */
using System.Configuration;
using System.Linq;

namespace At.Soldera.Sms2.Shared.Utils.Configuration
{
    [ConfigurationCollection(typeof (ExternalApplicationElement))]
    public class ExternalApplicationElementCollection : ConfigurationElementCollection
    {
        public ExternalApplicationElement[] AllIds
        {
            get { return this.Cast<ExternalApplicationElement>().ToArray(); }
        }

        protected override ConfigurationElement CreateNewElement()
        {
            return new ExternalApplicationElement();
        }

        protected override object GetElementKey(ConfigurationElement element)
        {
            return (ExternalApplicationElement) element;
        }
    }

    public class ExternalApplicationElement : ConfigurationElement
    {
        /// <summary>
        /// The attribute text is converted to ExternalApplicationMode, so a name that matches no
        /// enum member makes loading fail.
        /// </summary>
        [ConfigurationProperty("mode", IsRequired = true)]
        public ExternalApplicationMode Mode
        {
            get { return (ExternalApplicationMode) this["mode"]; }
            set { this["mode"] = value; }
        }

        [ConfigurationProperty("path", IsRequired = true)]
        public string Path
        {
            get { return (string) this["path"]; }
            set { this["path"] = value; }
        }

        /// <summary>
        /// The default is given as the string "true" and converted to bool for the property's type,
        /// so an omitted attribute reads as true.
        /// </summary>
        [ConfigurationProperty("isembedded", IsRequired = false, DefaultValue = "true")]
        public bool IsEmbedded
        {
            get { return (bool) this["isembedded"]; }
            set { this["isembedded"] = value; }
        }

        /// <summary>
        /// Args is a single string rather than a list, and is empty when omitted.
        /// </summary>
        [ConfigurationProperty("args", IsRequired = false, DefaultValue = "")]
        public string Args
        {
            get { return (string) this["args"]; }
            set { this["args"] = value; }
        }

        [ConfigurationProperty("text", IsRequired = true)]
        public string Text
        {
            get { return (string) this["text"]; }
            set { this["text"] = value; }
        }
    }
}
