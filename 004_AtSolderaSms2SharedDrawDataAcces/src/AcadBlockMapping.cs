/*
 * A serializable data-contract struct that pairs two Sms2Address values, one for the block mapping
 * and one for the default symbol type.
 */
using System;
using System.Runtime.Serialization;

namespace At.Soldera.Sms2.Shared.DrawDataAccessLayer {
    [Serializable]
    [DataContract]
    public struct AcadBlockMapping {
        [DataMember]
        public Sms2Address AutoCadBlockMappingAddress { get; set; }
        [DataMember]
        public Sms2Address DefaultSymbolType { get; set; }
    }
}
