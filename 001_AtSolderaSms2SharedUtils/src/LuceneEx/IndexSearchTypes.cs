/*
 * Search options that can be combined because each member is its own bit. For example, Key | Exact
 * is 5. None (0) sets no option.
 */
using System;
using System.Runtime.Serialization;

namespace At.Soldera.Sms2.Shared.Utils.LuceneEx {

  [Serializable]
  [DataContract]
  [Flags]
  public enum IndexSearchTypes {
    [EnumMember]
    None          = 0,
    [EnumMember]
    Key           = 1,
    [EnumMember]
    FullText      = 2,
    [EnumMember]
    Exact         = 4,
    [EnumMember]
    Sort          = 8,
    [EnumMember]
    Value         = 16,
    [EnumMember]
    CaseSensitive = 32
  }
}
