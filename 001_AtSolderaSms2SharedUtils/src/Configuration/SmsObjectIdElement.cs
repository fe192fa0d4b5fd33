/*
 * Holds a six-part object identifier read from configuration (system, object type, customer, site,
 * instance and item) and renders it as a slash-separated string.
 */
using System.Configuration;

namespace At.Soldera.Sms2.Shared.Utils.Configuration
{
    public class SmsObjectIdElement : ConfigurationElement
    {
        /// <summary>
        /// Marked required, so the attribute must appear in the file; the -1 default only shows on
        /// elements built in code and left unset.
        /// </summary>
        [ConfigurationProperty("system", IsRequired = true, DefaultValue = -1)]
        public int System
        {
            get { return (int)this["system"]; }
            set { this["system"] = value; }
        }

        [ConfigurationProperty("objectType", IsRequired = true)]
        public int ObjectType
        {
            get { return (int)this["objectType"]; }
            set { this["objectType"] = value; }
        }

        [ConfigurationProperty("customer", IsRequired = false, DefaultValue = -1)]
        public int Customer
        {
            get { return (int)this["customer"]; }
            set { this["customer"] = value; }
        }

        [ConfigurationProperty("site", IsRequired = false, DefaultValue = 1)]
        public int Site
        {
            get { return (int)this["site"]; }
            set { this["site"] = value; }
        }

        [ConfigurationProperty("instance", IsRequired = true)]
        public int Instance
        {
            get { return (int)this["instance"]; }
            set { this["instance"] = value; }
        }

        [ConfigurationProperty("item", IsRequired = false, DefaultValue = "")]
        public string Item
        {
            get { return (string)this["item"]; }
            set { this["item"] = value; }
        }

        /// <summary>
        /// Joins the six parts in fixed order. For example, system 3, objectType 10, customer -1,
        /// site 1, instance 2 and an empty item give 3/10/-1/1/2/. A null item prints as (null).
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0}/{1}/{2}/{3}/{4}/{5}", this.System, ObjectType, Customer, Site, Instance, Item ?? "(null)");
        }
    }
}
