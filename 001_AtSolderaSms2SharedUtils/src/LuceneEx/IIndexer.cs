/*
 * Declares the contract for a search index over items of type T. Changes are written as added,
 * deleted and modified lists. Lookups return string results, either by SearchRequest or by a term
 * with skip and take paging. The index can be serialized to bytes and loaded back, with optional
 * compression. IKeySortable separately sets sorting by key and direction.
 */
using System.Collections.Generic;
using System.ComponentModel;
using At.Soldera.Sms2.Shared.Utils.Flow;

namespace At.Soldera.Sms2.Shared.Utils.LuceneEx {

  public interface IKeySortable { void SetSort(string key, ListSortDirection direction); }
  public interface IIndexer<T> where T : class, new()
  {
    bool                    IsLoaded { get; }
    ListResult<string>      Search(SearchRequest request);
    ExecResult              WriteIndex(IList<T>   added, IList<T> deleted, IList<T> modified);
    ExecResult              Clear();
    ExecResult              Load(byte[]           data,  bool     compressed = false);
    ExecResult              LoadMaster(byte[]     data,  bool     compressed = false);
    /// <summary>
    /// take defaults to int.MaxValue, so a call without it places no practical limit on the result
    /// count.
    /// </summary>
    ListResult<string>      Search(string         term,  uint     skip       = 0, uint take = int.MaxValue);
    ExecResult<int>         IndexOf(SearchRequest request, string cacheId);
    ListResult<string>      GetDistinct(string    name);
    ExecResult<bool>        HasResults(SearchRequest request);
    bool                    HasResults(string      field, string value);
    ExecResult<byte[]>      Serialize(bool        compressed = false);
    void                    ResetSearch(bool      dummySearch = true);
    void                    SetTenantCacheId(string   cacheId);
    int                     GetDocumentCount();

  }
}
