#region Using Directives

using System.Collections.Generic;
using System.Linq;

#endregion

namespace At.Soldera.Sms2.Shared.Utils.LuceneEx
{
    /// <summary>
    /// Contains a set of methods to create instances of <see cref="CriterionBase"/>.
    /// </summary>
    public static class Criterion
    {
        /// <summary>
        /// Creates a case-insensitive exact match filter criterion.
        /// </summary>
        public static ExactCriterion Exact(string name, string value, Filter root = null)
        {
            return ExactCriterion.Create(root, name, value, false);
        }

        /// <summary>
        /// Creates a disjunction of case-insensitive exact match filter criteria on one field.
        /// </summary>
        public static JunctionCriterion Exact(string name, string[] values, Filter root = null)
        {
            if (values == null || !values.Any()) return null;

            var or = Logical.Or(root);
            foreach (var value in values) or.Add(Exact(name, value, root));

            return or;
        }

        /// <summary>
        /// Creates a disjunction of case-insensitive exact match filter criteria on multiple fields.
        /// </summary>
        public static JunctionCriterion Exact(string[] names, string value, Filter root = null)
        {
            var or = Logical.Or(root);
            foreach (var name in names) or.Add(Exact(name, value, root));

            return or;
        }

        /// <summary>
        /// Creates a case-sensitive exact match filter criterion.
        /// </summary>
        public static ExactCriterion CaseSensitiveExact(string name, string value, Filter root = null)
        {
            return ExactCriterion.Create(root, name, value, true);
        }

        /// <summary>
        /// Creates a disjunction of case-sensitive exact match filter criteria on one field.
        /// </summary>
        public static JunctionCriterion CaseSensitiveExact(string name, string[] values, Filter root = null)
        {
            if (values == null || !values.Any()) return null;

            var or = Logical.Or(root);
            foreach (var value in values) or.Add(CaseSensitiveExact(name, value, root));

            return or;
        }

        /// <summary>
        /// Creates a disjunction of case-sensitive exact match filter criteria on multiple fields.
        /// </summary>
        public static JunctionCriterion CaseSensitiveExact(string[] names, string value, Filter root = null)
        {
            var or = Logical.Or(root);
            foreach (var name in names) or.Add(CaseSensitiveExact(name, value, root));

            return or;
        }

        /// <summary>
        /// Creates a case-insensitive contains filter criterion.
        /// </summary>
        public static ContainsCriterion Contains(string name, string value, Filter root = null)
        {
            return ContainsCriterion.Create(root, name, value, false);
        }

        /// <summary>
        /// Creates a disjunction of case-insensitive contains filter criteria on one field.
        /// </summary>
        public static JunctionCriterion Contains(string name, string[] values, Filter root = null)
        {
            var or = Logical.Or(root);
            foreach (var value in values) or.Add(Contains(name, value, root));

            return or;
        }

        /// <summary>
        /// Creates a disjunction of case-insensitive contains filter criteria on multiple fields.
        /// </summary>
        public static JunctionCriterion Contains(string[] names, string value, Filter root = null)
        {
            if (names == null)
                throw new System.NullReferenceException("names");

            var or = Logical.Or(root);
            foreach (var name in names) or.Add(Contains(name, value, root));

            return or;
        }

        /// <summary>
        /// Creates a case-insensitive startswith filter criterion.
        /// </summary>
        public static StartsWithCriterion StartsWith(string name, string value, Filter root = null)
        {
            return StartsWithCriterion.Create(root, name, value, false);
        }

        /// <summary>
        /// Creates a disjunction of case-insensitive startswith filter criteria on one field.
        /// </summary>
        public static JunctionCriterion StartsWith(string name, string[] values, Filter root = null)
        {
            var or = Logical.Or(root);
            foreach (var value in values) or.Add(StartsWith(name, value, root));

            return or;
        }

        /// <summary>
        /// Creates a disjunction of case-insensitive startswith filter criteria on multiple fields.
        /// </summary>
        public static JunctionCriterion StartsWith(string[] names, string value, Filter root = null)
        {
            var or = Logical.Or(root);
            foreach (var name in names) or.Add(StartsWith(name, value, root));

            return or;
        }

        /// <summary>
        /// Creates a case-insensitive endswith filter criterion.
        /// </summary>
        public static EndsWithCriterion EndsWith(string name, string value, Filter root = null)
        {
            return EndsWithCriterion.Create(root, name, value, false);
        }

        /// <summary>
        /// Creates a disjunction of case-insensitive endswith filter criteria on one field.
        /// </summary>
        public static JunctionCriterion EndsWith(string name, string[] values, Filter root = null)
        {
            var or = Logical.Or(root);
            foreach (var value in values) or.Add(EndsWith(name, value, root));

            return or;
        }

        /// <summary>
        /// Creates a disjunction of case-insensitive endswith filter criteria on multiple fields.
        /// </summary>
        public static JunctionCriterion EndsWith(string[] names, string value, Filter root = null)
        {
            var or = Logical.Or(root);
            foreach (var name in names) or.Add(EndsWith(name, value, root));

            return or;
        }

        /// <summary>
        /// Creates a case-insensitive wildcard filter criterion.
        /// </summary>
        public static WildcardCriterion Like(string name, string value, Filter root = null)
        {
            return WildcardCriterion.Create(root, name, value, false);
        }

        /// <summary>
        /// Creates a disjunction of case-insensitive wildcard filter criteria on one field.
        /// </summary>
        public static JunctionCriterion Like(string name, string[] values, Filter root = null)
        {
            var or = Logical.Or(root);
            foreach (var value in values) or.Add(Like(name, value, root));

            return or;
        }

        /// <summary>
        /// Creates a disjunction of case-insensitive wildcard filter criteria on multiple fields.
        /// </summary>
        public static JunctionCriterion Like(string[] names, string value, Filter root = null)
        {
            var or = Logical.Or(root);
            foreach (var name in names) or.Add(Like(name, value, root));

            return or;
        }

        /// <summary>
        /// Creates a case-insensitive phrase filter criterion.
        /// </summary>
        public static PhraseCriterion Phrase(string name, string value, Filter root = null)
        {
            return PhraseCriterion.Create(root, name, value, false);
        }

        /// <summary>
        /// Creates a disjunction of case-insensitive phrase filter criteria on one field.
        /// </summary>
        public static JunctionCriterion Phrase(string name, string[] values, Filter root = null)
        {
            var or = Logical.Or(root);
            foreach (var value in values) or.Add(Phrase(name, value, root));

            return or;
        }

        /// <summary>
        /// Creates a disjunction of case-insensitive phrase filter criteria on multiple fields.
        /// </summary>
        public static JunctionCriterion Phrase(string[] names, string value, Filter root = null)
        {
            var or = Logical.Or(root);
            foreach (var name in names) or.Add(Phrase(name, value, root));

            return or;
        }

        /// <summary>
        /// Creates an inclusive range filter criterion.
        /// </summary>
        public static BetweenCriterion Between(string name, string lower, string upper, Filter root = null)
        {
            return BetweenCriterion.Create(root, name, lower, upper, false);
        }

        /// <summary>
        /// Gets whether the specified criteria contains a NOT criterion.
        /// </summary>
        public static bool HasNegationCriterion(this IList<CriterionBase> criteria)
        {
            var c = criteria.OfType<FilterCriterion>();
            return c.Any(i => i.IsNot)
                   || criteria.OfType<JunctionCriterion>().Any(i => HasNegationCriterion(i.Criteria));
        }
    }
}
