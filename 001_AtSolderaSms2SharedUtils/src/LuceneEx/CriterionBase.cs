/*
 * Root of the criterion tree: it holds the root flag and the owning Filter, derives Settings from
 * that Filter, and leaves Lucene and SQL rendering to subclasses.
 */
using System;
using System.Runtime.Serialization;

namespace At.Soldera.Sms2.Shared.Utils.LuceneEx
{
    [Serializable]
    [DataContract]
    [KnownType(typeof(JunctionCriterion))]
    [KnownType(typeof(Filter))]
    [KnownType(typeof(FilterCriterion))]
    public abstract class CriterionBase : ICriterion
    {
        protected CriterionBase()
        {
        }

        [DataMember(Order=1)]
        public bool IsRoot { get; set; }

        [IgnoreDataMember]
        public virtual Filter Query
        {
            get { return QueryProtected; }
            internal set { QueryProtected = value; }
        }

        [IgnoreDataMember]
        public virtual IndexTypeSettings Settings
        {
            // Null until a Filter has been assigned.
            get { return Query == null ? null : Query.Settings; }
        }

        [IgnoreDataMember]
        protected Filter QueryProtected { get; set; }

        public override string ToString()
        {
            return ToLuceneString();
        }

        public abstract string ToLuceneString();

        public abstract string ToSqlString();
    }
}
