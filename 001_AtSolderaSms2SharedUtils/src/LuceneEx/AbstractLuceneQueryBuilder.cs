/*
 * Base for builders that keep index settings passed to the constructor and leave turning a Filter
 * into a Lucene Query to subclasses.
 */
using Lucene.Net.Search;

namespace At.Soldera.Sms2.Shared.Utils.LuceneEx
{
    public abstract class AbstractLuceneQueryBuilder : ILuceneQueryBuilder
    {
        protected AbstractLuceneQueryBuilder(IndexTypeSettings indexInfo)
        {
            IndexInfo = indexInfo;
        }

        protected IndexTypeSettings IndexInfo { get; set; }

        public abstract Query CreateQuery(Filter filter);
    }
}
