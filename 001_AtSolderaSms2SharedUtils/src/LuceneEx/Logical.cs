/*
 * Starts AND or OR criterion groups, optionally under a root filter, through the criterion Create
 * factories.
 */
using At.Soldera.Sms2.Shared.Utils.Extensions;

namespace At.Soldera.Sms2.Shared.Utils.LuceneEx
{
    public static class Logical
    {
        public static ConjunctionCriterion And(Filter root = null)
        {
            return ConjunctionCriterion.Create(root);
        }

        public static DisjunctionCriterion Or(Filter root = null)
        {
            return DisjunctionCriterion.Create(root);
        }
    }
}
