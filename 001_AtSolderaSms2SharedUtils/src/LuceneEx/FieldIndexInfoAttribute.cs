#region

using System;

#endregion

namespace At.Soldera.Sms2.Shared.Utils.LuceneEx
{
    /// <summary>
    /// Describes how a field needs to be handled during filtering.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class FieldIndexInfoAttribute : Attribute
    {
        public FieldIndexInfoAttribute()
        {
        }

        public FieldIndexInfoAttribute(IndexSearchTypes searchType, string sqlExpression = null)
        {
            this.SearchType = searchType;
            this.SqlExpression = sqlExpression;
        }

        /// <summary>
        /// Gets or sets the type of how the field is used in search lucene filters queries.
        /// </summary>
        public IndexSearchTypes SearchType { get; set; }

        /// <summary>
        /// Gets or sets a custom SQL column expression (e.g. "CAST(Id AS VARCHAR(50))")
        /// </summary>
        public string SqlExpression { get; set; }
    }
}
