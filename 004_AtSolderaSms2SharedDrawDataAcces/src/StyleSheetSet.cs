/*
 * A serializable data-contract struct that describes a style sheet set by system, object type and
 * set id, plus a description and a text form; only ToString has behavior.
 */
using System;
using System.Runtime.Serialization;

namespace At.Soldera.Sms2.Shared.DrawDataAccessLayer {

    [Serializable]
    [DataContract]
    public struct StyleSheetSet
    {
        [DataMember]
        public Int32 AddrSystem { get; set; }

        [DataMember]
        public Int32 ObjectTypeId { get; set; }

        [DataMember]
        public Int32 StyleSheetSetId { get; set; }

        [DataMember]
        public String Description { get; set; }

        /// <summary>
        /// Text version of the stylesheetset
        /// </summary>
        [DataMember]
        public String StyleSheetSetText { get; set; }

        /// <summary>
        /// returns a string describing this StyleSheetSet
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Joins all five fields with slashes. Null strings format as empty, so system 1, type
            // 2, set 3 with no texts gives "StyleSheetSet: 1/2/3//".
            return string.Format("StyleSheetSet: {0}/{1}/{2}/{3}/{4}", AddrSystem, ObjectTypeId, StyleSheetSetId, Description, StyleSheetSetText);
        }
    }
}
