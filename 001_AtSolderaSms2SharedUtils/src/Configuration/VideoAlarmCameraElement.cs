/*
 * Identifies a camera through the inherited object id attributes and adds a nested cameraSegment
 * element holding the id of the segment the camera belongs to. An absent cameraSegment reads as an
 * id element with default values, not null.
 */
using System.Configuration;

namespace At.Soldera.Sms2.Shared.Utils.Configuration
{
    /// <summary>
    /// Element for VideoAlarmCameraElement configuration. An element contains all important informations
    /// - Camera SmsObjectId
    /// - SmsObjectId of the segment where the Camera belongs to.
    /// </summary>
    public class VideoAlarmCameraElement : SmsObjectIdElement
    {
        /// <summary>
        /// The id of the segment where the Camera belongs to.
        /// </summary>
        [ConfigurationProperty("cameraSegment", IsRequired = false)]
        public At.Soldera.Sms2.Shared.Utils.Configuration.SmsObjectIdElement CameraSegment
        {
            get
            {
                return (SmsObjectIdElement)this["cameraSegment"];
            }
            set
            {
                this["cameraSegment"] = value;
            }
        }
    }
}
