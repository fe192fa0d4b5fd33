/*
 * Value type that bundles a drawable object's default layer addresses, default symbol type
 * address, F3003 flag and style sheets, with a shared instance flagged by IsEmpty.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace At.Soldera.Sms2.Shared.DrawDataAccessLayer
{
    public struct Sms2DrawObject
    {
        /// <summary>
        /// Static and not readonly; being a struct, each read yields a copy with null lists and
        /// IsEmpty set.
        /// </summary>
        public static Sms2DrawObject EMPTY_DRAWOBJECT = new Sms2DrawObject { IsEmpty = true };

        [DataMemberAttribute]
        public List<Sms2Address> DefaultLayerAddresses { get; set; }

        [DataMemberAttribute]
        public Sms2Address DefaultSymbolTypeAddress { get; set; }

        [DataMemberAttribute]
        public bool IsF3003Address { get; set; }

        [DataMemberAttribute]
        public List<StyleSheet> StyleSheets { get; set; }

        [DataMemberAttribute]
        public bool IsEmpty { get; set; }
    }
}
