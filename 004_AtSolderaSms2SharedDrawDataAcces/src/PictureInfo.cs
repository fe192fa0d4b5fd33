/*
 * A serializable data-contract struct holding a picture name and a boolean flag, with ToString
 * joining both into one line.
 */
using System;
using System.Runtime.Serialization;

namespace At.Soldera.Sms2.Shared.DrawDataAccessLayer
{
    /// <summary>
    /// data structure holding information about a picture file
    /// </summary>
    [Serializable]
    [DataContract]
    public struct PictureInfo
    {
        [DataMember]
        public string PictureName { get; set; }

        [DataMember]
        public Boolean IsXenonNavigable { get; set; }

        public override string ToString()
        {
            // A null PictureName concatenates as an empty string, e.g. "PictureName:|
            // IsXenonNavigable: False".
            return "PictureName:" + PictureName + "| IsXenonNavigable: " + IsXenonNavigable;
        }

    }
}
