/*
 * Sorts the values of a string sort field in the order of a culture (IndexTypeSettings.Culture),
 * as Lucene 4.8 has no culture-aware sort field of its own.
 */
using System.Globalization;
using Lucene.Net.Index;
using Lucene.Net.Search;
using Lucene.Net.Util;

namespace At.Soldera.Sms2.Shared.Utils.LuceneEx
{
    /// <summary>
    /// Given to a SortField as its comparer source; Lucene calls NewComparer to get the comparer
    /// for each sort.
    /// </summary>
    public class CultureFieldComparerSource : FieldComparerSource
    {
        private readonly CompareInfo compareInfo;

        public CultureFieldComparerSource(CultureInfo culture)
        {
            this.compareInfo = culture.CompareInfo;
        }

        public override FieldComparer NewComparer(string fieldname, int numHits, int sortPos, bool reversed)
        {
            // Each comparer gets its own array of numHits slots, one per hit the collector holds;
            // only the CompareInfo is shared.
            return new CultureFieldComparer(fieldname, new string[numHits], this.compareInfo);
        }

        private class CultureFieldComparer : FieldComparer<string>
        {
            private readonly string field;
            private readonly string[] values;
            private readonly CompareInfo compareInfo;
            /// <summary>
            /// Values of the current segment, set by SetNextReader, so Copy and the CompareBottom
            /// and CompareTop methods need that call first.
            /// </summary>
            private BinaryDocValues terms;
            /// <summary>
            /// Value of the weakest slot in the queue, set by SetBottom; top holds a value set
            /// through SetTopValue that documents are compared against.
            /// </summary>
            private string bottom;
            private string top;

            public CultureFieldComparer(string field, string[] values, CompareInfo compareInfo)
            {
                this.field = field;
                this.values = values;
                this.compareInfo = compareInfo;
            }

            public override string this[int slot]
            {
                get { return this.values[slot]; }
            }

            public override int CompareValues(string first, string second)
            {
                // Culture order with default options, so case and accents count.
                return this.compareInfo.Compare(first, second);
            }

            public override int Compare(int slot1, int slot2)
            {
                return this.CompareValues(this.values[slot1], this.values[slot2]);
            }

            public override int CompareBottom(int doc)
            {
                // The bottom value comes first, so a positive result means the document sorts
                // ahead of the bottom.
                return this.CompareValues(this.bottom, this.Read(doc));
            }

            public override int CompareTop(int doc)
            {
                return this.CompareValues(this.top, this.Read(doc));
            }

            public override void SetBottom(int slot)
            {
                this.bottom = this.values[slot];
            }

            public override void SetTopValue(string value)
            {
                this.top = value;
            }

            public override void Copy(int slot, int doc)
            {
                this.values[slot] = this.Read(doc);
            }

            public override FieldComparer SetNextReader(AtomicReaderContext context)
            {
                // Doc ids are relative to this segment; the terms come from Lucene's field cache
                // for this reader, without marking which documents have the field.
                this.terms = FieldCache.DEFAULT.GetTerms(context.AtomicReader, this.field, false);
                return this;
            }

            private string Read(int doc)
            {
                var term = new BytesRef();
                this.terms.Get(doc, term);
                // Each read decodes UTF-8 into a new string, so every comparison against a
                // document allocates.
                return term.Utf8ToString();
            }
        }
    }
}
