/*
 * Names a trigger object through the inherited id attributes and nests a videoAlarmCameras
 * collection listing the cameras it activates. The nesting runs from trigger to cameras to each
 * camera's segment. An absent camera list reads as an empty collection.
 */
using System.Configuration;

namespace At.Soldera.Sms2.Shared.Utils.Configuration
{
    /// <summary>
    /// Element for VideoAlarmTrigger configuration. An element contains all important informations :
    /// - TriggerSmsObjectId
    /// - Cameras which should be activated including their segment
    /// </summary>
    public class VideoAlarmTriggerElement : SmsObjectIdElement
    {
        /// <summary>
        /// Returns all objects in <code>VideoAlarmCameraElement</code> representation which can trigger a video action.
        /// </summary>
        [ConfigurationProperty("videoAlarmCameras", IsRequired = false)]
        public VideoAlarmCameraCollection VideoAlarmCameras
        {
            get
            {
                return (VideoAlarmCameraCollection)this["videoAlarmCameras"];
            }
            set
            {
                this["videoAlarmCameras"] = value;
            }
        }
    }
}
