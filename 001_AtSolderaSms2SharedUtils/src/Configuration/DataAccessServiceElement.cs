/*
 * Holds the data access service's settings: a required wcf endpoint plus optional sql, smsObjectId
 * and redis children, each stored in the base property bag under its attribute name.
 */
using System.Configuration;

namespace At.Soldera.Sms2.Shared.Utils.Configuration
{
    public class DataAccessServiceElement : ConfigurationElement
    {
        [ConfigurationProperty("wcf", IsRequired = true)]
        public WcfElement Wcf
        {
            get { return (WcfElement)this["wcf"]; }
            set { this["wcf"] = value; }
        }

        [ConfigurationProperty("sql", IsRequired = false)]
        public SqlElement Sql
        {
            get { return (SqlElement)this["sql"]; }
            set { this["sql"] = value; }
        }

        [ConfigurationProperty("smsObjectId", IsRequired = false)]
        public SmsObjectIdElement SmsObjectId
        {
            get { return (SmsObjectIdElement)this["smsObjectId"]; }
            set { this["smsObjectId"] = value; }
        }

        [ConfigurationProperty("redis", IsRequired = false, DefaultValue = null)]
        public RedisElement Redis
        {
            // Never returns null: if the stored value is null it returns a new RedisElement that
            // is not stored, so changes to that instance are lost unless assigned through the
            // setter.
            get
            {
                var redis = (RedisElement)this["redis"];
                if (redis == null) redis = new RedisElement();
                return redis;
            }
            set { this["redis"] = value; }
        }
    }
}
