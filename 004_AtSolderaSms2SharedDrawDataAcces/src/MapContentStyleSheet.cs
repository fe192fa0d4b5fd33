using System;
using System.Runtime.Serialization;

namespace At.Soldera.Sms2.Shared.DrawDataAccessLayer {

    /// <summary>
    /// links a style sheet to a map content as one of the possible values for the stylesheet
    /// represents an entry in the table MAP_OBJ_TO_METHOD_OBJS
    /// </summary>
    [Serializable]
    [DataContract]
    public struct MapContentStyleSheet {

        [DataMember]
        public Int32 MapAddrSystem { get; set; }

        [DataMember]
        public Int32 MapCustomer { get; set; }

        // map container site
        [DataMember]
        public Int32 MapSite {get; set;} 

        [DataMember]
        public Int32 MapInstance {get; set;} 

        // map container name
        [DataMember]
        public String MapItem { get; set; } 

        [DataMember]
        public Int32 MapObjectTypeId {get; set;} 

        [DataMember]
        public Int32 MapNumber {get; set;} 
        // end of mapcontainer primary key  

        // foreign key to stylesheet var 
        [DataMember]
        public Int32 StyleSheetAddrSystem {get; set;}  
        [DataMember]
        public Int32 StyleSheetObjectTypeId {get; set;}
        [DataMember]
        public Int32 StyleSheetSet { get; set; }
        [DataMember]
        public Int32 StyleSheetAddrCustomer { get; set; }
        [DataMember]
        public Int32 StyleSheetId {get; set;}

    }
}
