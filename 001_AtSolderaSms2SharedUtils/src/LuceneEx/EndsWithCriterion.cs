#region Using Directives

using System;
using System.Runtime.Serialization;

#endregion

namespace At.Soldera.Sms2.Shared.Utils.LuceneEx
{
    /// <summary>
    /// Defines a filter criterion for fields whose values end with the specified string.
    /// </summary>
    [Serializable]
    [DataContract]
    public class EndsWithCriterion : FilterCriterion
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EndsWithCriterion"/> class.
        /// </summary>
        public EndsWithCriterion()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EndsWithCriterion"/> class.
        /// </summary>
        /// <param name="name">The name of the field to filter on.</param>
        /// <param name="value">The value of the field the filter matches.</param>
        /// <param name="query">The filter this criterion belongs to.</param>
        /// <param name="isNot">A value indicating whether this instance is negated.</param>
        public EndsWithCriterion(string name, string value, Filter query = null, bool isNot = false)
            : base(name, value, query, isNot)
        {
        }

        /// <summary>
        /// Creates a new instance of the <see cref="EndsWithCriterion"/> class.
        /// </summary>
        public static EndsWithCriterion Create(string name, string value, bool isNot = false)
        {
            return new EndsWithCriterion(name, value, null, isNot);
        }

        /// <summary>
        /// Creates a new instance of the <see cref="EndsWithCriterion"/> class.
        /// </summary>
        public static EndsWithCriterion Create(Filter query, string name, string value, bool isNot = false)
        {
            return new EndsWithCriterion(name, value, query, isNot);
        }

        /// <summary>
        /// <see cref="CriterionBase.ToLuceneString()"/>
        /// </summary>
        public override string ToLuceneString()
        {
            const string luceneExclude = "-";
            const string template = "{0}{1}({2}:*{3})";
            return string.Format(template, base.ToLuceneString(), IsNot ? luceneExclude : string.Empty, Name.ToLower(),
                                 Value.ToLower());
        }

        protected override string GetSqlClause()
        {
            var template = !IsNot ? "([{0}] LIKE '%{1}')" : "([{0}] NOT LIKE '%{1}')";
            return string.Format(template, (Name ?? string.Empty).Replace("]", "]]"),
                                 EscapeLike(Value ?? string.Empty));
        }
    }
}
