/*
 * Configuration collection of object-identifier elements that each add two optional group type
 * integers.
 */
using System.Configuration;

namespace At.Soldera.Sms2.Shared.Utils.Configuration
{
    [ConfigurationCollection(typeof(GuiSettingsStubElement))]
    public class GuiSettingsStubCollection : ConfigurationElementCollection
    {
        protected override ConfigurationElement CreateNewElement()
        {
            return new GuiSettingsStubElement();
        }

        /// <summary>
        /// The element instance itself is returned as the key, so whether two entries count as
        /// duplicates depends on how configuration elements compare for equality rather than on any
        /// single attribute.
        /// </summary>
        protected override object GetElementKey(ConfigurationElement element)
        {
            return (GuiSettingsStubElement)element;
        }

        public class GuiSettingsStubElement : SmsObjectIdElement
        {
            /// <summary>
            /// Defaults apply when the attribute is omitted: groupTypeSystem 0, groupType 1.
            /// </summary>
            [ConfigurationProperty("groupTypeSystem", IsRequired = false, DefaultValue = 0)]
            public int GroupTypeSystem
            {
                get { return (int)this["groupTypeSystem"]; }
                set { this["groupTypeSystem"] = value; }
            }

            [ConfigurationProperty("groupType", IsRequired = false, DefaultValue = 1)]
            public int GroupType
            {
                get { return (int)this["groupType"]; }
                set { this["groupType"] = value; }
            }
        }
    }
}
