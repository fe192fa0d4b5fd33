/*
 * Declares the sort and filter contracts whose implementations render themselves both as Lucene
 * query text and as SQL text. ISortBase and ISortOrder extend ISort, and each ISortOrder Add
 * method returns a SortOrder, so calls can be chained.
 */
using System.Collections.Generic;

using ContinuousLinq;

namespace At.Soldera.Sms2.Shared.Utils.LuceneEx
{
  public interface ISortBase : ISort
  {
    SortDirections Direction { get; set; }
    string         Name      { get; set; }
  }

  public interface ISortOrder : ISort
  {
    IList<SortBase> SortFields { get; set; }
    SortOrder       Add(SortBase item);
    SortOrder       Add(string name);
    SortOrder       AddDesc(string name);
    SortOrder       AddRange(IEnumerable<SortBase> range);
  }

  public interface ICriterion
  {
    /// <summary>
    /// Build lucene parsable search string
    /// </summary>
    /// <returns></returns>
    string ToLuceneString();

    string ToSqlString();
  }

  /// <summary>
  /// Turns a Filter into a Lucene.Net query object rather than a query string.
  /// </summary>
  public interface ILuceneQueryBuilder
  {
    Lucene.Net.Search.Query CreateQuery(Filter filter);
  }

  public interface ISort
  {
    /// <summary>
    /// Build lucene parsable search string
    /// </summary>
    /// <returns></returns>
    string ToLuceneString();

    string ToSqlString();
  }
}
