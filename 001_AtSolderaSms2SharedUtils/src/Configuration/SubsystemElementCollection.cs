/*
 * Creates SubsystemElement entries and keys them only by their sms2system code, so two entries
 * sharing that code collide even when their sms1system codes differ.
 */
namespace At.Soldera.Sms2.Shared.Utils.Configuration
{
    using System.Configuration;

    public class SubsystemElementCollection : ConfigurationElementCollection
    {
        protected override ConfigurationElement CreateNewElement()
        {
            return new SubsystemElement();
        }

        public void Add(SubsystemElement subsytemConfig)
        {
            this.BaseAdd(subsytemConfig);
        }

        protected override object GetElementKey(ConfigurationElement element)
        {
            return ((SubsystemElement)element).Sms2SystemCode;
        }
    }
}
