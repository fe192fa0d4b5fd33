/*
 * Defines the database export section with server, credentials, database name and a required
 * process identifier. It loads the section from the running executable's own config file under the
 * name dbConfig. It falls back to a section built in code only when reading throws.
 */
using System;
using System.Configuration;

namespace At.Soldera.Sms2.Shared.Utils.Configuration
{
    public class DbExportConfigurationSection : ConfigurationSection
    {
        [ConfigurationProperty("server", IsRequired = true)]
        public string Server
        {
            get { return (string)this["server"]; }
            set { this["server"] = value; }
        }

        [ConfigurationProperty("user", IsRequired = true)]
        public string User
        {
            get { return (string)this["user"]; }
            set { this["user"] = value; }
        }

        [ConfigurationProperty("pass", IsRequired = true)]
        public string Pass
        {
            get { return (string)this["pass"]; }
            set { this["pass"] = value; }
        }

        [ConfigurationProperty("database", IsRequired = false, DefaultValue = "sms2")]
        public string Database
        {
            get { return (string)this["database"]; }
            set { this["database"] = value; }
        }

        [ConfigurationProperty("process", IsRequired = true)]
        public SmsObjectIdElement Process
        {
            get { return (SmsObjectIdElement)this["process"]; }
            set { this["process"] = value; }
        }

        /// <summary>
        /// Any exception from opening the file, getting the section or casting it is logged and
        /// replaced by a default section. A config file without a dbConfig section throws nothing
        /// and yields null, so callers must check the result.
        /// </summary>
        public static DbExportConfigurationSection LoadConfiguration(Action<string> logger)
        {
            DbExportConfigurationSection config = null;
            try
            {
                config = (DbExportConfigurationSection)ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None).GetSection("dbConfig");
            }
            catch (Exception ex)
            {
                logger(string.Format("Error while reading Configuration - Using default Configuration.\n{0} ", ex));

                // reading config failed -> create default config
                config = new DbExportConfigurationSection();
                // Only server, user, password and database are filled in; the required process
                // element keeps its unset defaults in this fallback section.
                config.Server = "localhost\\SMS2";
                config.User = "sa";
                config.Pass = "<db-password>";
                config.Database = "sms2";
            }

            return config;
        }
    }
}
