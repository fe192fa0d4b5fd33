/*
 * Describes database access, either through one connection string or through separate server,
 * database and credential attributes. Those separate attributes are marked obsolete, so using them
 * draws a compiler warning. InitialCatalog is computed from the connection string on each read,
 * not stored. Two interval settings are bounded by integer validators, which reject out-of-range
 * values with a configuration error.
 */
using System;
using System.Configuration;
using System.Linq;

namespace At.Soldera.Sms2.Shared.Utils.Configuration
{
    public class SqlElement : ConfigurationElement
    {
        /// <summary>
        /// The sql server port.
        /// </summary>
        [ConfigurationProperty("serverPort", IsRequired = false)]
        [Obsolete("Use ConnectionString property instead")]
        public int ServerPort
        {
            // With no DefaultValue, an absent port reads as 0.
            get
            {
                return ((int)(this["serverPort"]));
            }
            set
            {
                this["serverPort"] = value;
            }
        }

        /// <summary>
        /// The sql server ip/name.
        /// </summary>
        [ConfigurationProperty("serverIp", IsRequired = false, DefaultValue = "127.0.0.1")]
        [Obsolete("Use ConnectionString property instead")]
        public string ServerIp
        {
            get
            {
                return ((string)(this["serverIp"]));
            }
            set
            {
                this["serverIp"] = value;
            }
        }

        /// <summary>
        /// The database name
        /// </summary>
        [ConfigurationProperty("database", IsRequired = false)]
        [Obsolete("Use ConnectionString property instead")]
        public string Database
        {
            get
            {
                return ((string)(this["database"]));
            }
            set
            {
                this["database"] = value;
            }
        }

        /// <summary>
        /// The instance
        /// </summary>
        [ConfigurationProperty("instance", IsRequired = false)]
        [Obsolete("Use ConnectionString property instead")]
        public string Instance
        {
            get
            {
                return ((string)(this["instance"]));
            }
            set
            {
                this["instance"] = value;
            }
        }

        /// <summary>
        /// The username.
        /// </summary>
        [ConfigurationProperty("username", IsRequired = false)]
        [Obsolete("Use ConnectionString property instead")]
        public string Username
        {
            get
            {
                return ((string)(this["username"]));
            }
            set
            {
                this["username"] = value;
            }
        }

        /// <summary>
        /// The corresponding password.
        /// </summary>
        [ConfigurationProperty("password", IsRequired = false)]
        [Obsolete("Use ConnectionString property instead")]
        public string Password
        {
            get
            {
                return ((string)(this["password"]));
            }
            set
            {
                this["password"] = value;
            }
        }

        /// <summary>
        /// The connection string
        /// </summary>
        [ConfigurationProperty("connectionString", IsRequired = false)]
        public string ConnectionString
        {
            // An absent attribute reads as an empty string, for which InitialCatalog returns
            // string.Empty.
            get
            {
                return ((string)(this["connectionString"]));
            }
            set
            {
                this["connectionString"] = value;
            }
        }

        /// <summary>
        /// Strage the initial catalog wich is extracted of the connection string.
        /// </summary>
        public string InitialCatalog
        {
            get
            {
                string connectionString = this.ConnectionString;
                // Example: "Data Source=srv; Initial Catalog='Db1';User Id=u" gives the part
                // " Initial Catalog='Db1'". That part splits into "Initial Catalog" and "Db1", so
                // Db1 is returned.
                var segments = connectionString.Split(new char[] { ';' });
                foreach (var segment in segments)
                {
                    // Splits on every equals sign, so only the text up to a second one is
                    // returned. A part with no equals sign yields null as its value.
                    var propval = segment.Split(new char[] { '=' });
                    var prop = propval.FirstOrDefault()?.Trim();
                    var val = propval.ElementAtOrDefault(1)?.Trim().Trim('"', '\'');
                    // The key, or its synonym Database, must match apart from case and
                    // surrounding spaces. The first matching part wins.
                    if (prop != null && (prop.Equals("Initial Catalog", StringComparison.OrdinalIgnoreCase) || prop.Equals("Database", StringComparison.OrdinalIgnoreCase)))
                    {
                        return val;
                    }
                }
                // Reached when no part names the catalog, including for an empty connection
                // string.
                return string.Empty;
            }
        }

        /// <summary>
        /// The check interval in seconds.
        /// </summary>
        [ConfigurationProperty("checkInterval", IsRequired = false, DefaultValue = 60)]
        [IntegerValidator(MinValue = 0, MaxValue = int.MaxValue)]
        public int CheckInterval
        {
            // The validator accepts 0 up to int.MaxValue, so only negative values are rejected. 60
            // applies when the attribute is absent.
            get
            {
                return ((int)(this["checkInterval"]));
            }
            set
            {
                this["checkInterval"] = value;
            }
        }

        /// <summary>
        /// Timeout in seconds for synced mysql command timeouts
        /// </summary>
        [IntegerValidator(MinValue = 0, MaxValue = 300)]
        [ConfigurationProperty("syncCommandTimeout", IsRequired = false, DefaultValue = 60)]
        public int SyncCommandTimeout
        {
            // The accepted range is 0 to 300 inclusive, so a value such as 301 fails validation.
            // 60 applies when the attribute is absent.
            get
            {
                return ((int)(this["syncCommandTimeout"]));
            }
            set
            {
                this["syncCommandTimeout"] = value;
            }
        }
    }
}
