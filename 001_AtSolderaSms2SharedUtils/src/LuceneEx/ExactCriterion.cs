#region Using Directives

using System;
using System.Runtime.Serialization;

#endregion

namespace At.Soldera.Sms2.Shared.Utils.LuceneEx
{
    /// <summary>
    /// Defines a filter criterion for fields whose values are an exact match to the specified value.
    /// </summary>
    [Serializable]
    [DataContract]
    public class ExactCriterion : FilterCriterion
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ExactCriterion"/> class.
        /// </summary>
        public ExactCriterion()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExactCriterion"/> class.
        /// </summary>
        /// <param name="name">The name of the field to filter on.</param>
        /// <param name="value">The value of the field the filter matches.</param>
        /// <param name="query">The filter this criterion belongs to.</param>
        /// <param name="caseSensitive">
        /// A value indicating whether the filter comparison is case sensitive or not. If true the field
        /// must have been added under the 'name + _case' name.
        /// </param>
        /// <param name="isNot">A value indicating whether this instance is negated.</param>
        public ExactCriterion(string name, string value, Filter query = null, bool caseSensitive = false,
                              bool isNot = false)
        {
            Query = query;
            Name = name;
            Value = value;
            IsNot = isNot;
            CaseSensitive = caseSensitive;
            IsRoot = true;
        }

        /// <summary>
        /// Gets or sets whether the filter comparison is case sensitive or not. If true the field must have been added under the 'name + _case' name.
        /// </summary>
        [DataMember(Order = 26)]
        public bool CaseSensitive { get; set; }

        /// <summary>
        /// Creates a new instance of the <see cref="ExactCriterion"/> class.
        /// </summary>
        public static ExactCriterion Create(string name, string value, bool caseSensitive, bool isNot = false)
        {
            return new ExactCriterion(name, value, null, caseSensitive, isNot);
        }

        /// <summary>
        /// Creates a new instance of the <see cref="ExactCriterion"/> class.
        /// </summary>
        public static ExactCriterion Create(Filter query, string name, string value, bool caseSensitive,
                                            bool isNot = false)
        {
            return new ExactCriterion(name, value, query, caseSensitive, isNot);
        }

        /// <summary>
        /// <see cref="CriterionBase.ToLuceneString()"/>
        /// </summary>
        public override string ToLuceneString()
        {
            const string CaseSuffix = "_case";
            const string luceneExclude = "-";
            const string template = "{0}{1}({2}:{3})";
            var field = !CaseSensitive ? Name.ToLower() : string.Format("{0}" + CaseSuffix, Name.ToLower());
            var fieldValue = !CaseSensitive ? Value.ToLower() : Value;
            return string.Format(template, base.ToLuceneString(), IsNot ? luceneExclude : string.Empty, field,
                                 fieldValue);
        }

        protected override string GetSqlClause()
        {
            var template = !IsNot ? "([{0}] = '{1}')" : "([{0}] != '{1}')";
            return string.Format(template, (Name ?? string.Empty).Replace("]", "]]"),
                                 (Value ?? string.Empty).Replace("'", "''"));
        }
    }
}
