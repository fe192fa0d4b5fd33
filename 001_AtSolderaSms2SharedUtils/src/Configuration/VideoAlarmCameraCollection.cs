/*
 * Holds the cameras that a video alarm trigger activates, each written as an add entry. Every
 * camera element is its own key; AllIds casts the elements the collection enumerates back to
 * VideoAlarmCameraElement and returns them in collection order.
 */
using System.Configuration;
using System.Linq;

namespace At.Soldera.Sms2.Shared.Utils.Configuration
{
    /// <summary>
    /// A collection for custom SmsObjectIdElements.
    /// </summary>
    [ConfigurationCollection(typeof(VideoAlarmCameraElement))]
    public class VideoAlarmCameraCollection : ConfigurationElementCollection
    {
        /// <summary>
        /// Returns all objects in <code>SmsObjectIdElement</code> representation.
        /// </summary>
        public VideoAlarmCameraElement[] AllIds
        {
            get
            {
                return this.Cast<VideoAlarmCameraElement>().ToArray();
            }
        }

        protected override ConfigurationElement CreateNewElement()
        {
            return new VideoAlarmCameraElement();
        }

        protected override object GetElementKey(ConfigurationElement element)
        {
            return (VideoAlarmCameraElement)element;
        }
    }
}
