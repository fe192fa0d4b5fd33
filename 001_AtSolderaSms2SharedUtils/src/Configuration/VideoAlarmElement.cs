/*
 * Top of the video alarm settings. It holds the trigger collection, whose entries in turn list the
 * cameras to activate, each with its segment. An absent collection reads as empty.
 */
using System.Configuration;

namespace At.Soldera.Sms2.Shared.Utils.Configuration
{
    public class VideoAlarmElement : ConfigurationElement
    {
        /// <summary>
        /// Returns all objects in <code>SmsObjectIdElement</code> representation which can trigger a video alarm.
        /// </summary>
        [ConfigurationProperty("videoAlarmTriggers", IsRequired = false)]
        public VideoAlarmTriggerCollection VideoAlarmTriggers
        {
            get
            {
                return (VideoAlarmTriggerCollection)this["videoAlarmTriggers"];
            }
            set
            {
                this["videoAlarmTriggers"] = value;
            }
        }
    }
}
