/*
 * Asc is 0, so an uninitialized SortDirections value means ascending.
 */
using System;
using System.Runtime.Serialization;

namespace At.Soldera.Sms2.Shared.Utils.LuceneEx {

  /// <summary>
  /// Directions for sorting
  /// </summary>
  [Serializable]
  [DataContract]
  public enum SortDirections {
    [EnumMember]
    Asc  = 0,
    [EnumMember]
    Desc = 1
  }
}
