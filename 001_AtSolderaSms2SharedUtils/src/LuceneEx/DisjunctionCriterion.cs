#region Using Directives

using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

#endregion

namespace At.Soldera.Sms2.Shared.Utils.LuceneEx
{
    /// <summary>
    /// Defines filter criterion requirements of which at least one inner filter criterion has to be met.
    /// </summary>
    [Serializable]
    [DataContract]
    public class DisjunctionCriterion : JunctionCriterion
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DisjunctionCriterion"/> class.
        /// </summary>
        public DisjunctionCriterion()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DisjunctionCriterion"/> class.
        /// </summary>
        public DisjunctionCriterion(Filter query) : base(query)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DisjunctionCriterion"/> class.
        /// </summary>
        public DisjunctionCriterion(IEnumerable<CriterionBase> range) : base(range)
        {
        }

        /// <summary>
        /// <see cref="JunctionCriterion.Operator"/>
        /// </summary>
        [IgnoreDataMember]
        protected override string Operator
        {
            get { return " OR "; }
        }

        /// <summary>
        /// Creates a new instance of the <see cref="DisjunctionCriterion"/> class.
        /// </summary>
        public static DisjunctionCriterion Create()
        {
            return new DisjunctionCriterion {IsRoot = true};
        }

        /// <summary>
        /// Creates a new instance of the <see cref="DisjunctionCriterion"/> class.
        /// </summary>
        public static DisjunctionCriterion Create(Filter query)
        {
            return new DisjunctionCriterion(query) {IsRoot = true};
        }
    }
}
