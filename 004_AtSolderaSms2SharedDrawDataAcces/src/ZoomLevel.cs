/*
 * Two serializable data-contract structs for zoom limits. ZoomLevel keeps integer bounds;
 * ZoomLevels keeps double bounds plus an integer render level. Neither checks that min is below
 * max.
 */
using System;
using System.Runtime.Serialization;

namespace At.Soldera.Sms2.Shared.DrawDataAccessLayer {
    [Serializable]
    [DataContract]
    public struct ZoomLevel {
        [DataMember]
        public Int32 MinZoomLevel { get; set; }

        [DataMember]
        public Int32 MaxZoomLevel { get; set; }

        public override String ToString() {
            return String.Format("MinZoomLevel:{0}, MaxZoomLevel:{1}", MinZoomLevel, MaxZoomLevel);
        }
    }

    [Serializable]
    [DataContract]
    public struct ZoomLevels {
        [DataMember]
        public Double MinZoomLevel { get; set; }

        [DataMember]
        public Double MaxZoomLevel { get; set; }

        [DataMember]
        public Int32 MaxRenderLevel { get; set; }

        public override String ToString() {
            // The label RenderLevel in this text prints the MaxRenderLevel value.
            return String.Format("MinZoomLevel:{0}, MaxZoomLevel:{1}, RenderLevel:{2}", MinZoomLevel, MaxZoomLevel, MaxRenderLevel);
        }
    }

}
