/*
 * Holds the objects that can trigger a video alarm. CreateNewElement builds
 * VideoAlarmTriggerElement instances and each element is its own key; AllIds casts the elements
 * the collection enumerates. It yields every trigger with its camera list.
 */
using System.Configuration;
using System.Linq;

namespace At.Soldera.Sms2.Shared.Utils.Configuration
{
    /// <summary>
    /// A collection for custom SmsObjectIdElements.
    /// </summary>
    [ConfigurationCollection(typeof(SmsObjectIdElement))]
    public class VideoAlarmTriggerCollection : ConfigurationElementCollection
    {
        /// <summary>
        /// Returns all objects in <code>SmsObjectIdElement</code> representation which can trigger a video action.
        /// </summary>
        public VideoAlarmTriggerElement[] AllIds
        {
            get
            {
                return this.Cast<VideoAlarmTriggerElement>().ToArray();
            }
        }

        protected override ConfigurationElement CreateNewElement()
        {
            return new VideoAlarmTriggerElement();
        }

        protected override object GetElementKey(ConfigurationElement element)
        {
            return (VideoAlarmTriggerElement)element;
        }
    }
}
