/*
 * Declares a class-level attribute that carries a performance counter category's name, help text
 * and category type for code that reads it from the class.
 */
using System;
using System.Diagnostics;

namespace At.Soldera.Sms2.Shared.Utils.Diagnostics
{
    [AttributeUsage(AttributeTargets.Class)]
    public class PerformanceCounterCategoryAttribute : System.Attribute
    {
        /// <summary>
        /// These fields are set once in the constructor and exposed only through read-only getters,
        /// so an attribute instance never changes after creation.
        /// </summary>
        private readonly string categoryName;

        private readonly string categoryHelp;

        private readonly PerformanceCounterCategoryType categoryType;

        /// <summary>
        /// The shorter constructors all chain to the three-argument one, filling a missing help
        /// text with null and a missing type with Unknown. For example,
        /// [PerformanceCounterCategory("Video")] yields Help null and CategoryType Unknown.
        /// </summary>
        public PerformanceCounterCategoryAttribute(string name)
            : this(name, null, PerformanceCounterCategoryType.Unknown)
        {
        }

        public PerformanceCounterCategoryAttribute(string name, string help)
            : this(name, help, PerformanceCounterCategoryType.Unknown)
        {
        }

        public PerformanceCounterCategoryAttribute(string name, PerformanceCounterCategoryType categoryType)
            : this(name, null, categoryType)
        {
        }

        public PerformanceCounterCategoryAttribute(string name, string help, PerformanceCounterCategoryType categoryType)
        {
            this.categoryName = name;
            this.categoryHelp = help;
            this.categoryType = categoryType;
        }

        public string Name
        {
            // The SuppressMessage attributes on these getters only silence a code analysis rule;
            // they have no effect at run time.
            [System.Diagnostics.CodeAnalysis.SuppressMessage(
                "Microsoft.Design",
                "CA1720:IdentifiersShouldNotContainTypeNames",
                MessageId = "categoryName")]
            get
            {
                return this.categoryName;
            }
        }

        public string Help
        {
            [System.Diagnostics.CodeAnalysis.SuppressMessage(
                "Microsoft.Design",
                "CA1720:IdentifiersShouldNotContainTypeNames",
                MessageId = "categoryHelp")]
            get
            {
                return this.categoryHelp;
            }
        }

        public PerformanceCounterCategoryType CategoryType
        {
            [System.Diagnostics.CodeAnalysis.SuppressMessage(
                "Microsoft.Design",
                "CA1720:IdentifiersShouldNotContainTypeNames",
                MessageId = "categoryType")]
            get
            {
                return this.categoryType;
            }
        }
    }
}
