/*
 * Declares a field-level attribute that describes one performance counter: its name, an optional
 * instance name, help text and counter type. All overloads chain to the four-argument constructor,
 * which fixes the values for the attribute's lifetime.
 */
using System;
using System.Diagnostics;

namespace At.Soldera.Sms2.Shared.Utils.Diagnostics
{
    [AttributeUsage(AttributeTargets.Field)]
    public class PerformanceCounterAttribute : System.Attribute
    {
        private readonly string name;

        private readonly string instance;

        private readonly string help;

        private readonly PerformanceCounterType type;

        /// <summary>
        /// Given only a name, the counter type defaults to NumberOfItems64.
        /// [PerformanceCounter("Frames")] gives Type NumberOfItems64, Help null and Instance empty.
        /// </summary>
        public PerformanceCounterAttribute(string name)
            : this(name, null, PerformanceCounterType.NumberOfItems64, null)
        {
        }

        public PerformanceCounterAttribute(string name, PerformanceCounterType type)
            : this(name, null, type, null)
        {
        }

        /// <summary>
        /// This overload and the (name, help, type) form differ only in argument order: a string
        /// after the type is the instance, and a string before it is the help.
        /// </summary>
        public PerformanceCounterAttribute(string name, PerformanceCounterType type, string instance)
            : this(name, null, type, instance)
        {
        }

        public PerformanceCounterAttribute(string name, string help, PerformanceCounterType type)
            : this(name, help, type, null)
        {
        }

        public PerformanceCounterAttribute(string name, string help, PerformanceCounterType type, string instance)
        {
            this.name = name;
            // A null instance is stored as an empty string, so Instance never returns null, while
            // Help still can.
            this.instance = instance ?? string.Empty;
            this.help = help;
            this.type = type;
        }

        public string Name
        {
            [System.Diagnostics.CodeAnalysis.SuppressMessage(
                "Microsoft.Design",
                "CA1720:IdentifiersShouldNotContainTypeNames",
                MessageId = "name")]
            get
            {
                return this.name;
            }
        }

        public string Instance
        {
            [System.Diagnostics.CodeAnalysis.SuppressMessage(
                "Microsoft.Design",
                "CA1720:IdentifiersShouldNotContainTypeNames",
                MessageId = "name")]
            get
            {
                return this.instance;
            }
        }

        public string Help
        {
            [System.Diagnostics.CodeAnalysis.SuppressMessage(
                "Microsoft.Design",
                "CA1720:IdentifiersShouldNotContainTypeNames",
                MessageId = "name")]
            get
            {
                return this.help;
            }
        }

        public PerformanceCounterType Type
        {
            [System.Diagnostics.CodeAnalysis.SuppressMessage(
                "Microsoft.Design",
                "CA1720:IdentifiersShouldNotContainTypeNames",
                MessageId = "name")]
            get
            {
                return this.type;
            }
        }
    }
}
