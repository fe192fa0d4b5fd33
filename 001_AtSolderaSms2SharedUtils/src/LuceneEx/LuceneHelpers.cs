/*
 * Gathers the shared Lucene plumbing: the version, the analyzer and the query parser, plus
 * conversion from field settings to indexing actions that write fields into a Document. Each field
 * is written under its lowercased name and under suffixed variants (_space, _sort, _case, _value,
 * _range), and LuceneQueryBuilder queries exactly those names. The helpers also turn parsed
 * BooleanQuery objects back into criterion trees and convert ids between the Lucene and Redis
 * cache forms. A further pair copies the files of an index store into a byte dictionary and back.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Lucene.Net.Analysis;
using Lucene.Net.Analysis.Core;
using Lucene.Net.Documents;
using Lucene.Net.Search;
using Lucene.Net.Index;
using Lucene.Net.Util;
using Lucene.Net.QueryParsers.Classic;

using At.Soldera.Sms2.Shared.Utils.Extensions;
using At.Soldera.Sms2.Shared.Utils.LateBinding;

namespace At.Soldera.Sms2.Shared.Utils.LuceneEx
{
    public static class LuceneHelpers
    {
        public static readonly LuceneVersion LuceneVersion = LuceneVersion.LUCENE_48;
        /// <summary>
        /// Pads to 14 digits so that string order matches numeric order for non-negative values: 42
        /// becomes "00000000000042" and sorts before 100, which becomes "00000000000100".
        /// </summary>
        public static readonly string NaturalFormat = "0000000000000#";

        /// <summary>
        /// The whitespace analyzer only splits on whitespace and does not lowercase, so the
        /// indexing methods lowercase values themselves.
        /// </summary>
        private static readonly Analyzer analyzer = new WhitespaceAnalyzer(LuceneVersion);

        public static Analyzer Analyzer
        {
            get
            {
                return analyzer;
            }
        }

        public static readonly string DummyField = "dummy";
        public static readonly string DummyValue = "d";
        public static readonly string DummyQuery = string.Format("({0}:{1})", DummyField, DummyValue);

        public static QueryParser CreateParser()
        {
            // Terms without a field prefix go to the "String Query" field. Leading wildcards are
            // allowed so that "*abc" parses, and wildcard and prefix terms are lowercased to match
            // the lowercased indexed values.
            var parser = new QueryParser(LuceneVersion, "String Query", Analyzer);
            parser.AllowLeadingWildcard = true;
            parser.LowercaseExpandedTerms = true;
            return parser;
        }
        #region from IndexTypeSettings
        /// <summary>
        /// Only these integer types take the natural path, with padded _range and _sort fields;
        /// other numeric types are indexed as strings.
        /// </summary>
        public static bool IsNatural(this Type type)
        {
            return (
                type == typeof(byte)
                || type == typeof(short)
                || type == typeof(int)
                || type == typeof(long)
                || type == typeof(ushort)
                || type == typeof(uint)
                || type == typeof(ulong)
            );
        }

        public static List<IndexingAction<T>> ToIndexingActions<T>(this IDictionary<string, IndexFieldSettings> settings)
        {
            var actions = new List<IndexingAction<T>>();

            foreach (var propertyInfo in settings)
            {
                Action<T, Document, string, bool> function = null;
                string name = propertyInfo.Value.Name;
                // The sort flag only affects the string and natural actions; the case and value
                // actions always get false.
                bool sort = propertyInfo.Value.SearchType.HasFlag(IndexSearchTypes.Sort);

                // Key wins over Exact and FullText, so a field flagged Key and Exact is indexed
                // only as a key.
                if (propertyInfo.Value.SearchType.HasFlag(IndexSearchTypes.Key))
                {
                    function = AddKeyString;
                }
                else if (propertyInfo.Value.SearchType.HasFlag(IndexSearchTypes.Exact) || propertyInfo.Value.SearchType.HasFlag(IndexSearchTypes.FullText))
                {
                    // ValueType resolves the stored assembly-qualified name on each call.
                    if (propertyInfo.Value.ValueType.IsNatural())
                    {
                        function = AddIndexNatural<T>;
                    }
                    else
                    {
                        function = AddIndexString<T>;
                    }
                }

                // A field with none of Key, Exact or FullText gets no main action but can still
                // get _case or _value actions.
                if (function != null)
                {
                    actions.Add(new IndexingAction<T>(function, name, sort));
                }

                // Case-sensitive fields are indexed as "<name>_case" as well, where CaseSensitiveExact searches.
                if (propertyInfo.Value.SearchType.HasFlag(IndexSearchTypes.CaseSensitive))
                {
                    actions.Add(new IndexingAction<T>(AddIndexCase, name, false));
                }

                // Value fields are stored as "<name>_value", where GetDistinct reads them.
                if (propertyInfo.Value.SearchType.HasFlag(IndexSearchTypes.Value))
                {
                    actions.Add(new IndexingAction<T>(AddStoredValue, name, false));
                }
            }

            return actions;
        }

        public static void AddKeyString<T>(this T item, Document doc, string name, bool sort)
        {
            // Key values are stored and not analyzed, and keep their original case; a null
            // property becomes an empty string.
            var value = LateBindingCache.Instance.GetProperty<string>(item, name) ?? string.Empty;
            var valueString = value;
            var idxName = name.ToLower();
            doc.AddIndexKey(idxName, valueString);
        }

        public static void AddIndexString<T>(this T item, Document doc, string name, bool sort)
        {
            var value = LateBindingCache.Instance.GetProperty<string>(item, name) ?? string.Empty;
            // Example: "New York" is written as "newyork" in the main field, which Exact queries
            // match, and as "new_york" in name_space, which wildcard queries with spaces match.
            var valueString = value.ToLower();
            var idxName = name.ToLower();
            doc.AddIndexValue(idxName, valueString.Replace(" ", string.Empty));
            doc.AddIndexValue(string.Format("{0}_space", idxName), valueString.Replace(" ", "_"));
            if (sort)
            {
                // The sort field keeps the spaces of the lowercased value.
                doc.AddSort(string.Format("{0}_sort", idxName), valueString);
            }
        }

        public static void AddIndexCase<T>(this T item, Document doc, string name, bool sort)
        {
            var value = LateBindingCache.Instance.GetProperty<string>(item, name) ?? string.Empty;
            // Keeps the original case, not analyzed, so that CaseSensitiveExact terms on name_case
            // match only the exact spelling.
            doc.Add(new Field(string.Format("{0}_case", name.ToLower()), value, Field.Store.NO, Field.Index.NOT_ANALYZED));
        }

        public static void AddStoredValue<T>(this T item, Document doc, string name, bool sort)
        {
            // Convert.ToString returns an empty string for null; the field is stored but not
            // indexed, so it can only be read from hits.
            var value = Convert.ToString(LateBindingCache.Instance.GetProperty<object>(item, name)) ?? string.Empty;
            doc.Add(new Field(string.Format("{0}_value", name.ToLower()), value, Field.Store.YES, Field.Index.NO));
        }

        public static void AddIndexNatural<T>(this T item, Document doc, string name, bool sort)
        {
            // A null property converts to 0; for 7 this writes "7" to the main field and
            // "00000000000007" to the _range field and, when sorting, to the _sort field.
            var value = Convert.ToInt64(LateBindingCache.Instance.GetProperty<object>(item, name));
            var valueString = value.ToString();
            var rangeString = value.ToString(NaturalFormat);
            var idxName = name.ToLower();
            var idxNameRange = string.Format("{0}_range", idxName);
            doc.AddIndexValue(idxName, valueString);
            doc.AddIndexValue(idxNameRange, rangeString);
            if (sort)
            {
                doc.AddSort(string.Format("{0}_sort", idxName), rangeString);
            }
        }
        #endregion

        /// <summary>
        /// Builds a root filter from a criterion: a junction's child criteria are copied into a new
        /// And or Or group, a leaf criterion becomes the root directly, and any other criterion
        /// type throws.
        /// </summary>
        public static Filter ToFilter(this CriterionBase criterion)
        {            
            if (criterion == null)
            {
                return null;
            }

            var filter = Filter.Create();
            
            if (criterion is ConjunctionCriterion)
            {
                filter.And().AddRange(((JunctionCriterion)criterion).Criteria);
            }
            else if (criterion is DisjunctionCriterion)
            {
                filter.Or().AddRange(((JunctionCriterion)criterion).Criteria);
            }
            else if (criterion is FilterCriterion)
            {
                filter.RootCriterion = criterion;
            }
            else
            {
                throw new InvalidOperationException();
            }

            filter.IsRoot = true;
            return filter;
        }

        /// <summary>
        /// Examples: "+a:x +b:y c:z" has required clauses, so the optional c:z is dropped and the
        /// result is And(a=x, b=y); "a:x b:y" has only optional clauses and becomes Or(a=x, b=y);
        /// "-a:x b:y" becomes And(not a=x, Or(b=y)).
        /// </summary>
        public static CriterionBase ToCriterion(this BooleanQuery query, bool caseSensitive = false)
        {
            if (query.Clauses.Count == 1)
            {
                // A single clause is converted directly, and the clause overload still negates a
                // MUST_NOT clause.
                return query.Clauses.First().ToCriterion(caseSensitive);
            }

            // required and prohibited clauses are conjuncts; of the optional (should) ones, one must
            // match where no clause is required
            var optional = query.Clauses.Where(i => i.Occur == Occur.SHOULD).ToList();
            var result = Logical.And();
            query.Clauses.Except(optional).ForAll(i => result.Add(i.ToCriterion(caseSensitive)));
            if (optional.Count > 0 && query.Clauses.All(i => i.Occur != Occur.MUST))
            {
                var any = Logical.Or();
                optional.ForAll(i => any.Add(i.ToCriterion(caseSensitive)));
                if (optional.Count == query.Clauses.Count)
                {
                    return any;
                }

                result.Add(any);
            }

            return result;
        }


        /// <summary>
        /// Each term extracted from the clause becomes an Exact criterion, or a CaseSensitiveExact
        /// one when case sensitivity is requested, except on the dummy field. A clause with no
        /// terms falls to the else branch and returns an empty group.
        /// </summary>
        public static CriterionBase ToCriterion(this BooleanClause clause, bool caseSensitive = false)
        {
            HashSet<Term> terms;
            terms = new HashSet<Term>();
            clause.Query.ExtractTerms(terms);
            if (terms.Count == 1)
            {
                Term term = terms.First();
                FilterCriterion exact;
                // The literal "dummy" equals DummyField, so dummy terms are never case-sensitive.
                if (!caseSensitive || term.Field.Equals("dummy", StringComparison.OrdinalIgnoreCase))
                {
                    exact = Criterion.Exact(term.Field, term.Text);
                }
                else
                {
                    exact = Criterion.CaseSensitiveExact(term.Field, term.Text);
                }

                // a prohibited (must not) clause is negated
                return clause.Occur == Occur.MUST_NOT ? exact.Not() : exact;
            }

            else
            {
                // none of the terms of a prohibited clause may match
                var result = clause.Occur == Occur.MUST_NOT ? (JunctionCriterion)Logical.And() : Logical.Or();
                terms.ForAll(i =>
                {
                    ExactCriterion txt;
                    if (!caseSensitive || i.Field.Equals("dummy", StringComparison.OrdinalIgnoreCase))
                    {
                        txt = Criterion.Exact(i.Field, i.Text);
                    } else
                    {
                        txt = Criterion.CaseSensitiveExact(i.Field, i.Text);
                    }
                    result.Add(clause.Occur == Occur.MUST_NOT ? txt.Not() : txt);

                    
                }
                );
                return result;
            }
        }


        /// <summary>
        /// Lucene-side ids use this delimiter, while Redis-side ids use '~'.
        /// </summary>
        static char cacheIdDelimiter = '÷';


        public static string ToRedisCacheId(this string luceneId)
        {
            return luceneId.Replace(cacheIdDelimiter, '~');
        }
        public static IEnumerable<string> ToRedisCacheIds(this IEnumerable<string> luceneIds)
        {
            return luceneIds.Select(i => i.ToRedisCacheId());
        }
        public static string ToLuceneCacheId(this string redisId)
        {
            // Both '~' and '/' become the delimiter, so "a/b" turns into "a÷b" and then maps back
            // as "a~b", not "a/b".
            return redisId.Replace('~', cacheIdDelimiter).Replace('/', cacheIdDelimiter);
        }

        public static IEnumerable<string> ToLuceneCacheIds(this IEnumerable<string> redisIds)
        {
            return redisIds.Select(i => i.ToLuceneCacheId());
        }


        /// <summary>The files of the index store by name, a byte form of the in-memory index.</summary>
        public static Dictionary<string, byte[]> ToFiles(this Lucene.Net.Store.Directory store)
        {
            // Reads each file whole into memory with a read-once context, keyed by its file name.
            var files = new Dictionary<string, byte[]>();
            foreach (var name in store.ListAll())
            {
                using (var input = store.OpenInput(name, Lucene.Net.Store.IOContext.READ_ONCE))
                {
                    var bytes = new byte[input.Length];
                    input.ReadBytes(bytes, 0, bytes.Length);
                    files[name] = bytes;
                }
            }
            return files;
        }

        /// <summary>Writes the files of <see cref="ToFiles"/> into the index store.</summary>
        public static void CopyFiles(this IDictionary<string, byte[]> files, Lucene.Net.Store.Directory store)
        {
            foreach (var file in files)
            {
                // Each entry is written as one file under its key, so ToFiles followed by
                // CopyFiles reproduces the store's files in another directory.
                using (var output = store.CreateOutput(file.Key, Lucene.Net.Store.IOContext.DEFAULT))
                {
                    output.WriteBytes(file.Value, file.Value.Length);
                }
            }
        }

        private static void AddIndexValue(this Document doc, string idxName, string value)
        {
            // Analyzed and not stored: the field is searchable only.
            doc.Add(new Field(idxName, value, Field.Store.NO, Field.Index.ANALYZED));
        }

        private static void AddIndexKey(this Document doc, string idxName, string value)
        {
            // Stored and not analyzed, so the whole value is one exact-match token that can be
            // read back.
            doc.Add(new Field(idxName, value, Field.Store.YES, Field.Index.NOT_ANALYZED));
        }

        private static void AddSort(this Document doc, string idxName, string value)
        {
            // A single unanalyzed token without norms, as sorting needs.
            doc.Add(new Field(idxName, value, Field.Store.NO, Field.Index.NOT_ANALYZED_NO_NORMS));
        }

    }
}
