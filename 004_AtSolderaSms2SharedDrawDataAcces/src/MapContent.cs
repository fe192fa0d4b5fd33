/*
 * Serializable data-contract record for one map content entry. It holds the map container's key
 * (system, customer, site, instance, item, object type, number, sequence), the key of the
 * addressed object, position and graphics transform values, zoom limits, and lists of style sheet
 * links and layer addresses. Its only behavior is ToString, which builds a one-line text of the
 * scalar fields. As a struct, a default value leaves the strings and all three lists null, so
 * readers must check them before use.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace At.Soldera.Sms2.Shared.DrawDataAccessLayer {
    [Serializable]
    [DataContract]
    public struct MapContent {
        /// <summary>
        /// MapAddrSystem through MapSequence form the map container's key; they use the same field
        /// set as MapContentStyleSheet's key, which links style sheets back to this entry.
        /// </summary>
        [DataMember]
        public Int32 MapAddrSystem { get; set; }

        [DataMember]
        public Int32 MapCustomer { get; set; }

        [DataMember]
        public Int32 MapSite { get; set; } // ansteuerbarer Ort 

        [DataMember]
        public Int32 MapInstance { get; set; }

        [DataMember]
        public String MapItem { get; set; } // name der Map 
        [DataMember]
        public Int32 MapObjectTypeId { get; set; }

        [DataMember]
        public Int32 MapNumber { get; set; }

        [DataMember]
        public Int32 MapSequence { get; set; }

        /// <summary>
        /// AddrSystem through AddrItem address the object shown by this entry, separately from the
        /// map container's own key above.
        /// </summary>
        [DataMember]
        public Int32 AddrSystem { get; set; }

        [DataMember]
        public Int32 ObjectTypeId { get; set; }

        [DataMember]
        public Int32 AddrCustomer { get; set; }

        [DataMember]
        public Int32 AddrSite { get; set; }

        [DataMember]
        public Int32 AddrInstance { get; set; }

        [DataMember]
        public String AddrItem { get; set; }

        [DataMember]
        public Int32 DeviceSetSystem { get; set; }

        [DataMember]
        public Int32 AddrDeviceSet { get; set; }

        /// <summary>
        /// Placement and transform values are plain floats; no range or unit is enforced here.
        /// </summary>
        [DataMember]
        public float X { get; set; }

        [DataMember]
        public float Y { get; set; }

        [DataMember]
        public float Z { get; set; }

        [DataMember]
        public float GraphicsScaling { get; set; }

        [DataMember]
        public float GraphicsRotation { get; set; }

        [DataMember]
        public float GraphicsAspectRatio { get; set; }

        [DataMember]
        public float GraphicsScaleX { get; set; }

        [DataMember]
        public float GraphicsScaleY { get; set; }

        [DataMember]
        public Boolean DoZoom { get; set; }

        [DataMember]
        public Boolean IsBonded { get; set; }

        [DataMember]
        public String LocalSymbol { get; set; }      
        [DataMember]
        public float MinZoomLevel { get; set; }

        [DataMember]
        public float MaxZoomLevel { get; set; }

        [DataMember]
        public float ActionZoomLevel { get; set; }

        /// <summary>
        /// Like Layers and F3003Layers below, this list is left out of ToString, so the debug text
        /// never shows list contents.
        /// </summary>
        [DataMember]
        public List<MapContentStyleSheet> MapContentStyleSheets { get; set; }

        [DataMember]
        public List<Sms2Address> Layers { get; set; }

        [DataMember]
        public List<Sms2Address> F3003Layers { get; set; }

        // only for debug purpose...
        public override string ToString()
        {
            // The fields are written in the order system/object type/customer/site/instance/item,
            // not in declaration order; this matches the Sms2Address text form. A null MapItem
            // prints as "(null)", e.g. "1/5/2/3/0/(null)".
            string mapStr = @"" + MapAddrSystem + "/" + MapObjectTypeId + "/" + MapCustomer + "/" + MapSite + "/" + MapInstance + "/" + (MapItem ?? "(null)");
            // Same layout for the addressed object, so both keys read alike in the output.
            string addrStr = @"" + AddrSystem + "/" + ObjectTypeId + "/" + AddrCustomer + "/" + AddrSite + "/" + AddrInstance + "/" + (AddrItem ?? "(null)");
            // String.Format writes a null LocalSymbol as an empty string, while the earlier key
            // strings already replaced null items.
            return String.Format("{0} - MapNumber:{1}, MapSequence:{2}, {3}, DeviceSetSystem:{4}, AddrDeviceSet {5}, X:{6}, Y:{7}, Z:{8}, GraphicsScaling:{9},GraphicsRotation:{10}, GraphicsAspectRatio:{11}, DoZoom{12}, IsBonded:{13}, LocalSymbol:{14}, MinZoomLevel:{15}, MaxZoomLevel:{16},ActionZoomLevel:{17}, GraphicsScaleX:{18}, GraphicsScaleY:{19} - ", mapStr,
                                MapNumber, MapSequence, addrStr, DeviceSetSystem, AddrDeviceSet, X, Y, Z, GraphicsScaling, GraphicsRotation, GraphicsAspectRatio, DoZoom, IsBonded, LocalSymbol, MinZoomLevel, MaxZoomLevel, ActionZoomLevel, GraphicsScaleX, GraphicsScaleY);
        }

    }
}
