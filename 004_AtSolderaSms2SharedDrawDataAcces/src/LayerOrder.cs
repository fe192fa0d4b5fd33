/*
 * A serializable data-contract struct that pairs a layer's Sms2Address with an integer order;
 * nothing here checks or sorts by that order.
 */
using System;
using System.Runtime.Serialization;
using At.Soldera.Sms2.Shared.Utils;

namespace At.Soldera.Sms2.Shared.DrawDataAccessLayer
{
    [Serializable]
    [DataContract]
    public struct LayerOrder
    {
        [DataMember]
        public Sms2Address Layer { get; set; }

        [DataMember]
        public Int32 Order { get; set; } 
    }
}
