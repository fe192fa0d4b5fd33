/*
 * Maps one named configuration section for the device-tester tool onto typed properties, and picks
 * which of several such sections to use at start-up. Each property reads and writes its XML
 * attribute through the base class indexer, so an absent optional attribute falls back to its
 * declared default or to the default of its type. LoadConfiguration reads the running executable's
 * configuration file and scans every section of this type in the sms2ssdtesterconfiguration group.
 * It chooses one by explicit request first, then by machine name, then by the key default. Any
 * failure is logged and ends in a ConfigurationErrorsException.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;

namespace At.Soldera.Sms2.Shared.Utils.Configuration
{
    public class Sms2SsdTesterConfigurationSection : ConfigurationSection
    {
        #region Demon Command line and Environment parameters

        [ConfigurationProperty("driverClass", IsRequired = false)]
        public string DriverClass
        {
            get
            {
                return (string)this["driverClass"];
            }
            set
            {
                this["driverClass"] = value;
            }
        }

        [ConfigurationProperty("driverAssembly", IsRequired = false)]
        public string DriverAssembly
        {
            get
            {
                return (string)this["driverAssembly"];
            }
            set
            {
                this["driverAssembly"] = value;
            }
        }

        /// <summary>
        /// Required: a section that omits ssdDefFile raises a configuration error when it is read.
        /// Because LoadConfiguration reads every section of the group, one such section makes the
        /// whole load fail.
        /// </summary>
        [ConfigurationProperty("ssdDefFile", IsRequired = true)]
        public string SsdDefFile
        {
            get
            {
                return (string)this["ssdDefFile"];
            }
            set
            {
                this["ssdDefFile"] = value;
            }
        }

        [ConfigurationProperty("ssdObjFile", IsRequired = false)]
        public string SsdObjFile
        {
            get
            {
                return (string)this["ssdObjFile"];
            }
            set
            {
                this["ssdObjFile"] = value;
            }
        }

        [ConfigurationProperty("ssdObjFile1", IsRequired = false)]
        public string SsdObjFile1
        {
            get
            {
                return (string)this["ssdObjFile1"];
            }
            set
            {
                this["ssdObjFile1"] = value;
            }
        }

        [ConfigurationProperty("ssdObjFile2", IsRequired = false)]
        public string SsdObjFile2
        {
            get
            {
                return (string)this["ssdObjFile2"];
            }
            set
            {
                this["ssdObjFile2"] = value;
            }
        }

        [ConfigurationProperty("SsdForeignObjFile", IsRequired = false)]
        public string SsdForeignObjFile
        {
            get
            {
                return (string)this["SsdForeignObjFile"];
            }
            set
            {
                this["SsdForeignObjFile"] = value;
            }
        }

        [ConfigurationProperty("SsdForeignObjFile1", IsRequired = false)]
        public string SsdForeignObjFile1
        {
            get
            {
                return (string)this["SsdForeignObjFile1"];
            }
            set
            {
                this["SsdForeignObjFile1"] = value;
            }
        }

        [ConfigurationProperty("SsdForeignObjFile2", IsRequired = false)]
        public string SsdForeignObjFile2
        {
            get
            {
                return (string)this["SsdForeignObjFile2"];
            }
            set
            {
                this["SsdForeignObjFile2"] = value;
            }
        }

        [ConfigurationProperty("SsdForeignDefFile", IsRequired = false)]
        public string SsdForeignDefFile
        {
            get
            {
                return (string)this["SsdForeignDefFile"];
            }
            set
            {
                this["SsdForeignDefFile"] = value;
            }
        }

        [ConfigurationProperty("SsdForeignDefFile1", IsRequired = false)]
        public string SsdForeignDefFile1
        {
            get
            {
                return (string)this["SsdForeignDefFile1"];
            }
            set
            {
                this["SsdForeignDefFile1"] = value;
            }
        }

        [ConfigurationProperty("SsdForeignDefFile2", IsRequired = false)]
        public string SsdForeignDefFile2
        {
            get
            {
                return (string)this["SsdForeignDefFile2"];
            }
            set
            {
                this["SsdForeignDefFile2"] = value;
            }
        }

        [ConfigurationProperty("exitAllowed", IsRequired = true, DefaultValue = true)]
        public bool ExitAllowed
        {
            get
            {
                return (bool)this["exitAllowed"];
            }
            set
            {
                this["exitAllowed"] = value;
            }
        }

        /// <summary>
        /// LoadConfiguration compares this value, ignoring case, with the machine name. It is not
        /// the section's key in the group; the key is SectionInformation.Name, and that is what
        /// gets selected.
        /// </summary>
        [ConfigurationProperty("name", IsRequired = false)]
        public string Name
        {
            get
            {
                return (string)this["name"];
            }
            set
            {
                this["name"] = value;
            }
        }

        /// <summary>
        /// With no DefaultValue, an absent attribute reads as 0. The same holds for siteDefault and
        /// instanceDefault below.
        /// </summary>
        [ConfigurationProperty("customerDefault", IsRequired = false)]
        public int CustomerDefault
        {
            get
            {
                return (int)this["customerDefault"];
            }
            set
            {
                this["customerDefault"] = value;
            }
        }

        [ConfigurationProperty("siteDefault", IsRequired = false)]
        public int SiteDefault
        {
            get
            {
                return (int)this["siteDefault"];
            }
            set
            {
                this["siteDefault"] = value;
            }
        }

        [ConfigurationProperty("instanceDefault", IsRequired = false)]
        public int InstanceDefault
        {
            get
            {
                return (int)this["instanceDefault"];
            }
            set
            {
                this["instanceDefault"] = value;
            }
        }

        /// <summary>
        /// Reads as 3079 when absent. defaultLanguage below has the same default and is read on its
        /// own.
        /// </summary>
        [ConfigurationProperty("language", IsRequired = false, DefaultValue = 3079)]
        public int Language
        {
            get
            {
                return (int)this["language"];
            }
            set
            {
                this["language"] = value;
            }
        }

        [ConfigurationProperty("defaultLanguage", IsRequired = false, DefaultValue = 3079)]
        public int DefaultLanguage
        {
            get
            {
                return (int)this["defaultLanguage"];
            }
            set
            {
                this["defaultLanguage"] = value;
            }
        }
        
        /// <summary>
        /// The explicit null default means an absent attribute reads as null. The other string
        /// attributes here have no default and read as an empty string.
        /// </summary>
        [ConfigurationProperty("cstFile", IsRequired = false, DefaultValue = null)]
        public string CstFile
        {
            get
            {
                return (string)this["cstFile"];
            }
            set
            {
                this["cstFile"] = value;
            }
        }

        [ConfigurationProperty("serialPortServerObjFile", IsRequired = false, DefaultValue = null)]
        public string SerialPortServerObjFile
        {
            get
            {
                return (string)this["serialPortServerObjFile"];
            }
            set
            {
                this["serialPortServerObjFile"] = value;
            }
        }

        /// <summary>
        /// Returns the section chosen for this process and reopens the executable's configuration
        /// file on every call. properties may be null. logger is called on every path, errors
        /// included, so it must not be null.
        /// </summary>
        public static Sms2SsdTesterConfigurationSection LoadConfiguration(IDictionary<string, string> properties, Action<string> logger)
        {
            Sms2SsdTesterConfigurationSection configurationSection = null;
            // Key used when neither a requested name nor the machine name selects a section.
            string configName = "default";
            List<string> configurationList = new List<string>();
            try
            {
                var sectionGroup = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None)
                    .GetSectionGroup("sms2ssdtesterconfiguration");
                if (sectionGroup == null)
                {
                    throw new ConfigurationErrorsException("No SectionGroup with name \"sms2ssdtesterconfiguration\" found.");
                }
                // Sections of other types in the group are skipped. Every key found is collected
                // for the request check below. If several sections carry the machine name, the
                // last one enumerated wins.
                foreach (var section in sectionGroup.Sections.OfType<Sms2SsdTesterConfigurationSection>())
                {

                    if (Environment.MachineName.Equals(section.Name, StringComparison.OrdinalIgnoreCase))
                    {
                        configName = section.SectionInformation.Name;
                    }
                    configurationList.Add(section.SectionInformation.Name);
                    logger.Invoke(string.Format("Found Configuration {0}", section.SectionInformation.Name));
                }
                // A requested name overrides the machine match, but only if it exactly names a
                // listed key; List.Contains compares case-sensitively. Example: machine PC1,
                // sections default and lab with name="pc1", and configuration=test. test is not
                // listed, so the miss is logged and lab is kept.
                if (properties != null && properties.ContainsKey("configuration"))
                {
                    string configNameFromEnv = properties["configuration"];

                    if (configurationList.Contains(configNameFromEnv))
                        configName = configNameFromEnv;
                    else
                        logger.Invoke("No configuration section with name " + configNameFromEnv + " found. => using " + configName + "!");
                }
                // The as cast gives null for a missing key or for a section of another type, and
                // the check below then raises the error.
                configurationSection = sectionGroup.Sections[configName] as Sms2SsdTesterConfigurationSection;
            }
            catch(Exception ex)
            {
                // Every failure in the try block is only logged here, including the missing-group
                // exception thrown above. Callers see the exception thrown below instead, and its
                // message names configName, not the original cause.
                logger.Invoke(String.Format("Error while reading Configuration.\n{0}", ex));
            }
            // configName may still be default here, even when the failure happened before any
            // section was scanned.
            if (configurationSection == null)
            {
                throw new ConfigurationErrorsException(string.Format("No SectionGroup with name \"sms2ssdtesterconfiguration.{0}\" found.", configName));
            }
            logger.Invoke(string.Format("Using Configuration {0}", configurationSection.SectionInformation.Name));
            return configurationSection;
        }
        #endregion
    }
}
