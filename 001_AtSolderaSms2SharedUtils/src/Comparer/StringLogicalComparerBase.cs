/*
 * Sorts objects by a string value found at the end of a dot-separated property path, using
 * natural-order comparison from StringLogicalComparer.StringSort. The path is given either as a
 * string or built from a lambda such as x => x.Customer.Name. Each Compare splits the path,
 * resolves it on both objects by reflection, orders nulls first, and flips the result for
 * descending order. The non-generic Compare casts to T, so one instance also serves where only an
 * IComparer is accepted.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace At.Soldera.Sms2.Shared.Utils.Comparer {
    /// <summary>
    /// A base class for string logical comparers.
    /// </summary>
    /// <typeparam name="T">The type of the data which should be compared.</typeparam>
    public class StringLogicalComparerBase<T> : IComparer<T>, IComparer where T : class {

        /// <summary>
        /// Initializes a new instance of the <see cref="StringLogicalComparerBase{T}"/> class.
        /// </summary>
        public StringLogicalComparerBase() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="StringLogicalComparerBase{T}"/> class.
        /// </summary>
        /// <param name="property">The property to compare.</param>
        /// <param name="direction">The sort direction to apply.</param>
        public StringLogicalComparerBase(Expression<Func<T, string>> property, ListSortDirection direction) {

            // Walks the member chain from the outermost member inward. For x => x.Customer.Name it
            // collects Name, then Customer, and stops at the parameter x, which is not a member
            // expression; reversing gives "Customer.Name".
            MemberExpression member = property.Body as MemberExpression;
            List<string> properties = new List<string>();
            while (member != null) {
                string name = member.Member.Name;
                member = member.Expression as MemberExpression;
                properties.Add(name);
            }
            properties.Reverse();
            Property = string.Join(".", properties);
            Direction = direction;
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="StringLogicalComparerBase{T}"/> class.
        /// </summary>
        /// <param name="property">The property to compare.</param>
        /// <param name="direction">The sort direction to apply.</param>
        public StringLogicalComparerBase(string property, ListSortDirection direction) {
            // Property must be set here, by the expression constructor, or by a subclass through
            // the protected setter before Compare runs, since Compare splits it without a null
            // check.
            Property = property;
            Direction = direction;
        }

        /// <summary>
        /// Gets or sets the name of the compared property.
        /// </summary>
        /// <value>The name of the compared property.</value>
        protected string Property { get; set; }
        /// <summary>
        /// Gets or sets the sort direction.
        /// </summary>
        /// <value>The sort direction.</value>
        protected ListSortDirection Direction { get; set; }
        /// <summary>
        /// Gets the sort direction.
        /// </summary>
        /// <value>The sort direction.</value>
        protected int SortDirection {
            get {
                // Ascending yields 1 and Descending yields -1; Compare multiplies the string
                // comparison by this value.
                if (Direction == ListSortDirection.Ascending)
                    return 1;
                else
                    return -1;
            }
        }

        /// <summary>
        /// Compares two objects.
        /// </summary>
        /// <param name="x">The first object which should be compared.</param>
        /// <param name="y">The second object which should be compared.</param>
        /// <returns>
        /// An positive value if <paramref name="x"/> is greater than <paramref name="y"/>,
        /// a negative value if <paramref name="x"/> is smaller than <paramref name="y"/> - or
        /// zero if either both are null, or both have the same value.
        /// </returns>
        public virtual int Compare(T x, T y) {
            // The path is split anew on every comparison, so changing Property takes effect for
            // the next Compare.
            var properties = this.Property.Split('.');

            var left = ResolveObject(x, properties);
            var right = ResolveObject(y, properties);
            // These early returns are not multiplied by SortDirection, so missing values sort
            // first in both directions. Example: descending with left null and right set still
            // returns -1.
            if (left == null && right == null) {
                return 0;
            }

            if (left == null) {
                return -1;
            }

            if (right == null) {
                return 1;
            }

            // With natural order, "Item 2" sorts before "Item 10" when ascending; multiplying by
            // -1 reverses that for Descending.
            return StringLogicalComparer.StringSort.Compare(left, right) * this.SortDirection;
        }



        /// <summary>
        /// Resolves the object based on the properties in the collection.
        /// Each property is looked up on the runtime type of the current object,
        /// so properties which are not declared on the static type can be resolved too.
        /// If the object is null or a property can not be found, null is returned.
        /// </summary>
        /// <param name="currentObj">The current object.</param>
        /// <param name="split">The split properties which should be used for comparer.</param>
        /// <returns>The resolved object.</returns>
        private static object ResolveObject(object currentObj, IEnumerable<string> split) {
            foreach (var s in split) {
                if (currentObj == null) return null;
                // Looks the property up by name on the runtime type, so a subclass property
                // missing from the declared type still resolves. An unknown name makes the whole
                // path resolve to null.
                var property = currentObj.GetType().GetProperty(s);
                if (property != null) {
                    currentObj = property.GetValue(currentObj);
                } else {
                    return null;
                }
            }

            return currentObj;
        }

        /// <summary>
        /// Compares two objects.
        /// </summary>
        /// <param name="x">The first object which should be compared.</param>
        /// <param name="y">The second object which should be compared.</param>
        /// <returns>An positive value if x is greater than y, a negative value
        /// if x is smaller than y - or zero if either both are null,
        /// or both have the same value.</returns>
        public int Compare(object x, object y) {
            // The as cast turns objects of other types into null, so they are treated like missing
            // values and sort first.
            return this.Compare(x as T, y as T);
        }
    }
}
