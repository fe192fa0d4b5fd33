/*
 * Wraps a single required system attribute and reports through IsDefaultValue whether it still
 * equals -1, the one constant shared by the property default and the check.
 */
namespace At.Soldera.Sms2.Shared.Utils.Configuration
{
    using System.Configuration;

    public class SsdGenericElement : ConfigurationElement
    {
        private const int Default = -1;

        [ConfigurationProperty("system", IsRequired = true, DefaultValue = Default)]
        public int ChildSystem
        {
            get { return (int)this["system"]; }
            set { this["system"] = value; }
        }

        public bool IsDefaultValue
        {
            get { return this.ChildSystem == Default; }
        }
    }
}
