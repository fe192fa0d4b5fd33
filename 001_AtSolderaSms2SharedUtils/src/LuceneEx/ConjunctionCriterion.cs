/*
 * AND junction that supplies the operator JunctionCriterion places between its children's clauses.
 * Its factories mark the new node as root.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace At.Soldera.Sms2.Shared.Utils.LuceneEx
{
    [Serializable]
    [DataContract]
    public class ConjunctionCriterion : JunctionCriterion
    {
        public ConjunctionCriterion()
        {
        }

        public ConjunctionCriterion(Filter query) 
            : base(query)
        {
        }

        public ConjunctionCriterion(IEnumerable<CriterionBase> range)
            : base(range)
        {
        }

        /// <summary>
        /// IsRoot makes the base add the dummy prefix when a child is negated. Add clears the flag
        /// on nodes placed under another junction.
        /// </summary>
        public static ConjunctionCriterion Create()
        {
            return new ConjunctionCriterion { IsRoot=true };
        }

        public static ConjunctionCriterion Create(Filter query)
        {
            return new ConjunctionCriterion(query) { IsRoot=true };    
        }

        [IgnoreDataMember]
        protected override string Operator
        {
            get { return " AND "; }
        }
    }
}
