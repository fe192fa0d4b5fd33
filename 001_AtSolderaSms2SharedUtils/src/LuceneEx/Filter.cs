#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

using At.Soldera.Sms2.Shared.Utils.Extensions;
using At.Soldera.Sms2.Shared.Utils.Extensions.Sys;

#endregion

namespace At.Soldera.Sms2.Shared.Utils.LuceneEx
{
    /// <summary>
    /// Defines phrases (syntax) for filtering. Allows for Filters to be composed.
    /// </summary>
    [Serializable]
    [DataContract]
    public class Filter : CriterionBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Filter"/> class.
        /// </summary>
        public Filter()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Filter"/> class.
        /// </summary>
        /// <param name="targetType">The type the filter is targeted at.</param>
        public Filter(Type targetType)
        {
            this.TargetType = targetType;
        }

        /// <summary>
        /// Gets or sets the name of the filter target type.
        /// </summary>
        [DataMember(Order = 11, IsRequired = false, EmitDefaultValue = false)]
        public string TargetTypeName
        {
            get { return this.TargetTypeNameProtected; }
            set
            {
                if (this.TargetTypeNameProtected != value)
                {
                    this.TargetTypeNameProtected = value;
                    if (this.TargetTypeNameProtected != null)
                    {
                        Type.GetType(value);
                        // the name is the full name, which Type.GetType finds only in this assembly and mscorlib
                        this.TargetType = this.TargetTypeNameProtected != null ? Type.GetType(value) ?? AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(value)).FirstOrDefault(t => t != null) : null;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the type to filter objects of.
        /// </summary>
        [IgnoreDataMember]
        public Type TargetType
        {
            get { return this.TargetTypeProtected; }
            set
            {
                this.TargetTypeProtected = value;
                if (this.TargetTypeProtected != null)
                {
                    this.TargetTypeNameProtected = this.TargetTypeProtected.FullName;
                    this.SettingsProtected = IndexTypeSettings.Get(this.TargetTypeNameProtected);
                }
            }
        }

        /// <summary>
        /// Gets the root criterion of the filter expression tree.
        /// </summary>
        [DataMember(Order = 12)]
        public CriterionBase RootCriterion { get; set; }

        /// <summary>
        /// Gets or sets filter field sorting order, if the filter is used in sorted search result.
        /// </summary>
        [DataMember(Order = 13)]
        public SortOrder SortOrder { get; set; }

        /// <summary>
        /// Returns only 'this'
        /// </summary>
        [IgnoreDataMember]
        public override Filter Query
        {
            get { return this; }
            internal set { throw new InvalidOperationException(); }
        }

        /// <summary>
        /// <see cref="CriterionBase.Settings"/>
        /// </summary>
        [IgnoreDataMember]
        public override IndexTypeSettings Settings
        {
            get { return this.SettingsProtected; }
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="Filter"/> is sorted.
        /// </summary>
        [IgnoreDataMember]
        public bool IsSorted
        {
            get
            {
                if (this.SortOrder == null) return false;
                return this.SortOrder.SortFields.HasItems();
            }
        }

        /// <summary>
        /// Gets or sets the indexing information for the target type.
        /// </summary>
        [IgnoreDataMember]
        protected IndexTypeSettings SettingsProtected { get; set; }

        /// <summary>
        /// Gets or sets the type to filter objects of.
        /// </summary>
        [IgnoreDataMember]
        protected Type TargetTypeProtected { get; set; }

        /// <summary>
        /// Gets or sets the name of the filter target type.
        /// </summary>
        [IgnoreDataMember]
        protected string TargetTypeNameProtected { get; set; }

        /// <summary>
        /// Create a new Filter on a specific type
        /// </summary>
        public static Filter From<T>()
        {
            return new Filter(typeof(T));
        }

        /// <summary>
        /// Creates a new instance of a Filter.
        /// </summary>
        public static Filter Create()
        {
            return new Filter();
        }

        /// <summary>
        /// Sets the supplied criterion as the root operator criterion overriding any existing structure.
        /// </summary>       
        /// <returns>The new root operator criterion.</returns>
        public JunctionCriterion Set(JunctionCriterion criterion)
        {
            this.RootCriterion = criterion;
            criterion.Query = this;
            return criterion;
        }

        /// <summary>
        /// Sets the supplied criterion as the root filter criterion overriding any existing structure.
        /// </summary>
        public FilterCriterion Set(FilterCriterion criterion)
        {
            this.RootCriterion = criterion;
            criterion.Query = this;
            return criterion;
        }

        /// <summary>
        /// Replaces any existing structure with a conjunctive criterion chain.
        /// </summary>
        public ConjunctionCriterion And()
        {
            var criterion = Logical.And(this);
            this.RootCriterion = criterion;
            return criterion;
        }

        /// <summary>
        /// Replaces any existing structure with an disjunctive criterion chain.
        /// </summary>
        public DisjunctionCriterion Or()
        {
            var criterion = Logical.Or(this);
            this.RootCriterion = criterion;
            return criterion;
        }

        /// <summary>
        /// Replaces any existing structure with a new case-insensitive exact match criterion.
        /// </summary>
        public ExactCriterion Exact(string name, string value)
        {
            var criterion = Criterion.Exact(name, value, this);
            this.RootCriterion = criterion;
            return criterion;
        }

        /// <summary>
        /// Replaces any existing structure with a new case-insensitive exact match criterion.
        /// </summary>
        public JunctionCriterion Exact(string name, params string[] values)
        {
            var criterion = Criterion.Exact(name, values, this);
            this.RootCriterion = criterion;
            return criterion;
        }

        /// <summary>
        /// Replaces any existing structure with a new disjunctive chain of case-insensitive exact match criteria on multiple fields.
        /// </summary>
        public JunctionCriterion Exact(string[] names, string value)
        {
            var criterion = Criterion.Exact(names, value, this);
            this.RootCriterion = criterion;
            return criterion;
        }

        /// <summary>
        /// Replaces any existing structure with a new case-sensitive exact match criterion.
        /// </summary>
        public ExactCriterion CaseSensitiveExact(string name, string value)
        {
            var criterion = Criterion.CaseSensitiveExact(name, value, this);
            this.RootCriterion = criterion;
            return criterion;
        }

        /// <summary>
        /// Replaces any existing structure with a new case-sensitive exact match criterion.
        /// </summary>
        public JunctionCriterion CaseSensitiveExact(string name, params string[] values)
        {
            var criterion = Criterion.CaseSensitiveExact(name, values, this);
            this.RootCriterion = criterion;
            return criterion;
        }

        /// <summary>
        /// Replaces any existing structure with a new disjunctive chain of case-sensitive exact match criteria on multiple fields.
        /// </summary>
        public JunctionCriterion CaseSensitiveExact(string[] names, string value)
        {
            var criterion = Criterion.CaseSensitiveExact(names, value, this);
            this.RootCriterion = criterion;
            return criterion;
        }

        /// <summary>
        /// Replaces any existing structure with a new case-insensitive contains criterion.
        /// </summary>
        public ContainsCriterion Contains(string name, string value)
        {
            var criterion = Criterion.Contains(name, value, this);
            this.RootCriterion = criterion;
            return criterion;
        }

        /// <summary>
        /// Replaces any existing structure with a new case-insensitive contains criterion.
        /// </summary>
        public JunctionCriterion Contains(string name, params string[] values)
        {
            var criterion = Criterion.Contains(name, values, this);
            this.RootCriterion = criterion;
            return criterion;
        }

        /// <summary>
        /// Replaces any existing structure with a new disjunctive chain of case-insensitive contains criteria on multiple fields.
        /// </summary>
        public JunctionCriterion Contains(string[] names, string value)
        {
            var criterion = Criterion.Contains(names, value, this);
            this.RootCriterion = criterion;
            return criterion;
        }

        /// <summary>
        /// Replaces any existing structure with a new case-insensitive startswith criterion.
        /// </summary>
        public StartsWithCriterion StartsWith(string name, string value)
        {
            var criterion = Criterion.StartsWith(name, value, this);
            this.RootCriterion = criterion;
            return criterion;
        }

        /// <summary>
        /// Replaces any existing structure with a new case-insensitive startswith criterion.
        /// </summary>
        public JunctionCriterion StartsWith(string name, params string[] values)
        {
            var criterion = Criterion.StartsWith(name, values, this);
            this.RootCriterion = criterion;
            return criterion;
        }

        /// <summary>
        /// Replaces any existing structure with a new disjunctive chain of case-insensitive startswith criteria on multiple fields.
        /// </summary>
        public JunctionCriterion StartsWith(string[] names, string value)
        {
            var criterion = Criterion.StartsWith(names, value, this);
            this.RootCriterion = criterion;
            return criterion;
        }

        /// <summary>
        /// Replaces any existing structure with a new case-insensitive endswith criterion.
        /// </summary>
        public EndsWithCriterion EndsWith(string name, string value)
        {
            var criterion = Criterion.EndsWith(name, value, this);
            this.RootCriterion = criterion;
            return criterion;
        }

        /// <summary>
        /// Replaces any existing structure with a new case-insensitive endswith criterion.
        /// </summary>
        public JunctionCriterion EndsWith(string name, params string[] values)
        {
            var criterion = Criterion.EndsWith(name, values, this);
            this.RootCriterion = criterion;
            return criterion;
        }

        /// <summary>
        /// Replaces any existing structure with a new disjunctive chain of case-insensitive endswith criteria on multiple fields.
        /// </summary>
        public JunctionCriterion EndsWith(string[] names, string value)
        {
            var criterion = Criterion.EndsWith(names, value, this);
            this.RootCriterion = criterion;
            return criterion;
        }

        /// <summary>
        /// Replaces any existing structure with a new case-insensitive wildcard criterion.
        /// </summary>
        public WildcardCriterion Like(string name, string value)
        {
            var criterion = Criterion.Like(name, value, this);
            this.RootCriterion = criterion;
            return criterion;
        }

        /// <summary>
        /// Replaces any existing structure with a new case-insensitive wildcard criterion.
        /// </summary>
        public JunctionCriterion Like(string name, params string[] values)
        {
            var criterion = Criterion.Like(name, values, this);
            this.RootCriterion = criterion;
            return criterion;
        }

        /// <summary>
        /// Replaces any existing structure with a new disjunctive chain of case-insensitive wildcard criteria on multiple fields.
        /// </summary>
        public JunctionCriterion Like(string[] names, string value)
        {
            var criterion = Criterion.Like(names, value, this);
            this.RootCriterion = criterion;
            return criterion;
        }

        /// <summary>
        /// Replaces any existing structure with a new case-insensitive phrase criterion.
        /// </summary>        
        public PhraseCriterion Phrase(string name, string value)
        {
            var criterion = Criterion.Phrase(name, value, this);
            this.RootCriterion = criterion;
            return criterion;
        }

        /// <summary>
        /// Replaces any existing structure with a new case-insensitive phrase criterion.
        /// </summary>               
        public JunctionCriterion Phrase(string name, params string[] values)
        {
            var criterion = Criterion.Phrase(name, values, this);
            this.RootCriterion = criterion;
            return criterion;
        }

        /// <summary>
        /// Replaces any existing structure with a new disjunctive chain of case-insensitive phrase criteria on multiple fields.
        /// </summary>              
        public JunctionCriterion Phrase(string[] names, string value)
        {
            var criterion = Criterion.Phrase(names, value, this);
            this.RootCriterion = criterion;
            return criterion;
        }

        /// <summary>
        /// Replaces any existing structure with a new inclusive range criterion.
        /// </summary>        
        public BetweenCriterion Between(string name, string lower, string upper)
        {
            var criterion = Criterion.Between(name, lower, upper, this);
            this.RootCriterion = criterion;
            return criterion;
        }

        /// <summary>
        /// Sets a filter sorting order.
        /// </summary>
        public Filter SetSort(SortOrder sorting)
        {
            this.SortOrder = sorting;
            return this;
        }

        /// <summary>
        /// Orders ascending by supplying the sorting field name.
        /// </summary>
        /// <param name="name">The name of the field to sort by.</param>
        public Filter OrderBy(string name)
        {
            if (string.IsNullOrWhiteSpace(name))
                throw new ArgumentException("name");

            if (this.SortOrder == null) 
                this.SortOrder = Sorting.OrderBy(name);

            else
                Sorting.OrderBy(this.SortOrder, name);

            return this;
        }

        /// <summary>
        /// Orders ascending by supplying the sorting field names.
        /// </summary>
        /// <param name="names">The names of the fields to sort by.</param>
        public Filter OrderBy(string[] names)
        {
            if (names == null || !names.Any())
                throw new ArgumentException("names");

            if (this.SortOrder == null)
                this.SortOrder = Sorting.OrderBy(names);

            else
                Sorting.OrderBy(this.SortOrder, names);

            return this;
        }

        /// <summary>
        /// Orders descending by supplying the sorting field name.
        /// </summary>
        /// <param name="name">The name of the field to sort by.</param>
        public Filter OrderByDesc(string name)
        {
            if (string.IsNullOrWhiteSpace(name))
                throw new ArgumentException("name");

            if (this.SortOrder == null)
                this.SortOrder = Sorting.OrderByDesc(name);

            else
                Sorting.OrderByDesc(this.SortOrder, name);

            return this;
        }

        /// <summary>
        /// Orders descending by supplying the sorting field names.
        /// </summary>
        /// <param name="names">The names of the fields to sort by.</param>
        public Filter OrderByDesc(string[] names)
        {
            if (names == null || !names.Any())
                throw new ArgumentException("names");

            if (this.SortOrder == null)
                this.SortOrder = Sorting.OrderByDesc(names);

            else
                Sorting.OrderByDesc(this.SortOrder, names);

            return this;
        }

        /// <summary>
        /// <see cref="CriterionBase.ToLuceneString()"/>
        /// </summary>
        public override string ToLuceneString()
        {
            try
            {
                return this.RootCriterion.ToLuceneString();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
            return string.Empty;
        }

        public override string ToSqlString()
        {
            if (this.RootCriterion == null)
            {
                return null;
            }

            List<string> sqlList = new List<string>();
            string whereClause = this.RootCriterion.ToSqlString();

            
            if (this.Settings != null)
            {
                sqlList.Add(string.Format("SELECT   {0}", string.Join(", ", this.Settings.FieldInfos.Where(i => i.Value.SqlExpression != null).Select(i => i.Value.SqlExpression))));
                sqlList.Add(string.Format("FROM     [{0}]", this.Settings.TargetType.Name));
            }
            

            if (!string.IsNullOrWhiteSpace(whereClause))
            {
                sqlList.Add(string.Format("WHERE    {0}", whereClause));
            }

            if (this.IsSorted)
            {
                sqlList.Add(this.SortOrder.ToSqlString().NullForEmptyOrWhiteSpace());
            }


            return string.Join(Environment.NewLine, sqlList.Where(i => !string.IsNullOrWhiteSpace(i))).NullForEmptyOrWhiteSpace();
        }
    }
}
