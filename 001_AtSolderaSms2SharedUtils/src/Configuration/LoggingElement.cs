/*
 * Exposes logging settings whose paths fall back to the shared default folders in Constants when
 * unset or unusable. When not configured, the support path is derived from the resolved logging
 * config path, so it follows whatever fallback that getter chose.
 */
namespace At.Soldera.Sms2.Shared.Utils.Configuration
{
    using System.Configuration;
    using System.IO;

    public class LoggingElement : ConfigurationElement
    {
        [ConfigurationProperty("log4Filename", IsRequired = false)]
        public string Log4Filename
        {
            get { return (string)this["log4Filename"]; }
            set { this["log4Filename"] = value; }
        }

        [ConfigurationProperty("log4Path", IsRequired = false)]
        public string Log4Path
        {
            get 
            {
                // A value is used only when its drive root exists. A relative path has an empty
                // root, fails the check and falls back to Constants.LoggingDataFolder.
                if (!string.IsNullOrEmpty((string)this["log4Path"]) && Directory.Exists(Path.GetPathRoot((string)this["log4Path"])))
                {
                    return (string)this["log4Path"];
                }

                return Constants.LoggingDataFolder;
            }

            set { this["log4Path"] = value; }
        }

        [ConfigurationProperty("log4ConfigPath", IsRequired = false)]
        public string Log4ConfigPath
        {
            get 
            {
                if (!string.IsNullOrEmpty((string)this["log4ConfigPath"]) && Directory.Exists(Path.GetPathRoot((string)this["log4ConfigPath"])))
                {
                    return (string)this["log4ConfigPath"];
                }

                return Constants.LoggingConfigFolder;
            }

            set { this["log4ConfigPath"] = value; }
        }

        [ConfigurationProperty("supportPath", IsRequired = false)]
        public string SupportPath
        {
            get
            {
                string path = (string)this["supportPath"];
                if (string.IsNullOrEmpty(path))
                {
                    // Log4ConfigPath always returns a non-empty value through its fallback, so
                    // this branch is taken whenever supportPath is unset.
                    var logPath = this.Log4ConfigPath;
                    if (!string.IsNullOrEmpty(logPath))
                    {
                        // Goes up two levels: for example, D:\Avasys\Support\Configuration\Logging
                        // becomes D:\Avasys\Support, matching how Constants nests the logging
                        // config folder.
                        path = Path.GetDirectoryName(Path.GetDirectoryName(logPath));
                    }
                }

                return path;
            }

            set { this["supportPath"] = value; }
        }

        public string Log4Filecontent { get; set; }

        /// <summary>
        /// Returns the raw log4Path attribute without the drive check or fallback, for callers that
        /// need to know what was actually configured.
        /// </summary>
        public string ConfiguredLog4Path
        {
            get { return (string)this["log4Path"]; }
        }

        /// <summary>
        /// Null or empty counts as neither absolute nor relative, so IsAbsolutePath and
        /// IsRelativePath are not complements.
        /// </summary>
        public bool IsAbsolutePath(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return false;
            }

            return Path.IsPathRooted(path);
        }

        public bool IsRelativePath(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return false;
            }

            return !Path.IsPathRooted(path);
        }
    }
}
