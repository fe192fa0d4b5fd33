/*
 * Wraps an optional Filter with Skip and Take paging values for data-contract serialization, and
 * renders the filter as Lucene or SQL text through the Filter's own methods.
 */
using System;
using System.Runtime.Serialization;


namespace At.Soldera.Sms2.Shared.Utils.LuceneEx
{
    [Serializable]
    [DataContract]
    public class SearchRequest
    {
        public SearchRequest()
        {
        }

        /// <summary>
        /// The default take of int.MaxValue becomes 2147483647 as a uint, so an unpaged request
        /// still carries a finite upper bound.
        /// </summary>
        public SearchRequest(Filter filter, uint skip = 0, uint take = int.MaxValue)
        {
            Filter = filter;
           
            Skip = skip;
            Take = take;
        }

        /// <summary>
        /// EmitDefaultValue=false leaves out a null Filter, and a Skip or Take of 0, when
        /// serialized, and IsRequired=false lets readers accept their absence.
        /// </summary>
        [DataMember(Order = 1, IsRequired = false, EmitDefaultValue = false)]
        public Filter Filter { get; set; }

        [DataMember(Order = 2, IsRequired = false, EmitDefaultValue = false)]
        public uint Skip { get; set; }

        [DataMember(Order = 3, IsRequired = false, EmitDefaultValue = false)]
        public uint Take { get; set; }

        public static SearchRequest Create()
        {
            return new SearchRequest();
        }

        public static SearchRequest Create(Filter filter, uint skip = 0, uint take = int.MaxValue)
        {
            return new SearchRequest(filter, skip, take);
        }

        /// <summary>
        /// Returns the same instance so calls can be chained after Create.
        /// </summary>
        public SearchRequest SetFilter(Filter filter)
        {
            Filter = filter;
            return this;
        }

        public override string ToString()
        {
            return ToSqlString();
        }

        public string ToLuceneString()
        {
            return string.Format("Filter: {0}", Filter != null ? Filter.ToLuceneString() : "NULL");
        }

        public string ToSqlString()
        {
            return Filter != null
                    ? Filter.ToSqlString()
                    : "NULL";
        }
    }
}
