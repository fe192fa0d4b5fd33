/*
 * Holds object id elements, written as add entries, and returns them all at once through AllIds.
 * Each element serves as its own key; AllIds casts the elements the collection enumerates.
 */
using System.Configuration;
using System.Linq;

namespace At.Soldera.Sms2.Shared.Utils.Configuration
{
    /// <summary>
    /// A collection for custom SmsObjectIdElements.
    /// </summary>
    [ConfigurationCollection(typeof(SmsObjectIdElement))]
    public class SmsObjectIdElementCollection : ConfigurationElementCollection
    {
        /// <summary>
        /// Returns all objects in <code>SmsObjectIdElement</code> representation.
        /// </summary>
        public SmsObjectIdElement[] AllIds
        {
            get
            {
                return this.Cast<SmsObjectIdElement>().ToArray();
            }
        }

        protected override ConfigurationElement CreateNewElement()
        {
            return new SmsObjectIdElement();
        }

        protected override object GetElementKey(ConfigurationElement element)
        {
            return (SmsObjectIdElement)element;
        }
    }
}
