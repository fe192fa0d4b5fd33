/*
 * Lets a configuration section hold several endpoint entries, creating each one as a WcfElement
 * and keying it by its name attribute.
 */
namespace At.Soldera.Sms2.Shared.Utils.Configuration
{
    using System.Configuration;

    public class WcfElementCollection : ConfigurationElementCollection
    {
        protected override ConfigurationElement CreateNewElement()
        {
            return new WcfElement();
        }

        protected override object GetElementKey(ConfigurationElement element)
        {
            return ((WcfElement)element).Name;
        }
    }
}
