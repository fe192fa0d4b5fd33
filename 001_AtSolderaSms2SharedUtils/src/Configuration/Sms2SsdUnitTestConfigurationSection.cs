using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using At.Soldera.Sms2.Shared.Utils.Extensions;
using ServiceStack.Common.Extensions;

namespace At.Soldera.Sms2.Shared.Utils.Configuration
{
    public class Sms2SsdUnitTestConfigurationSection : ConfigurationSection
    {
        [ConfigurationProperty("driverClass", IsRequired = false)]
        public string DriverClass
        {
            get { return (string) base["driverClass"]; }
            set { base["driverClass"] = value; }
        }

        [ConfigurationProperty("driverAssembly", IsRequired = false)]
        public string DriverAssembly
        {
            get { return (string) base["driverAssembly"]; }
            set { base["driverAssembly"] = value; }
        }

        [ConfigurationProperty("ssdDefFile", IsRequired = true)]
        public string SsdDefFile
        {
            get { return (string) base["ssdDefFile"]; }
            set { base["ssdDefFile"] = value; }
        }

        [ConfigurationProperty("ssdObjFile", IsRequired = false)]
        public string SsdObjFile
        {
            get { return (string) base["ssdObjFile"]; }
            set { base["ssdObjFile"] = value; }
        }

        [ConfigurationProperty("ssdObjFile1", IsRequired = false)]
        public string SsdObjFile1
        {
            get { return (string) base["ssdObjFile1"]; }
            set { base["ssdObjFile1"] = value; }
        }

        [ConfigurationProperty("ssdObjFile2", IsRequired = false)]
        public string SsdObjFile2
        {
            get { return (string) base["ssdObjFile2"]; }
            set { base["ssdObjFile2"] = value; }
        }

        [ConfigurationProperty("SsdForeignObjFile", IsRequired = false)]
        public string SsdForeignObjFile
        {
            get { return (string) base["SsdForeignObjFile"]; }
            set { base["SsdForeignObjFile"] = value; }
        }

        [ConfigurationProperty("SsdForeignObjFile1", IsRequired = false)]
        public string SsdForeignObjFile1
        {
            get { return (string) base["SsdForeignObjFile1"]; }
            set { base["SsdForeignObjFile1"] = value; }
        }

        [ConfigurationProperty("SsdForeignObjFile2", IsRequired = false)]
        public string SsdForeignObjFile2
        {
            get { return (string) base["SsdForeignObjFile2"]; }
            set { base["SsdForeignObjFile2"] = value; }
        }

        [ConfigurationProperty("SsdForeignDefFile", IsRequired = false)]
        public string SsdForeignDefFile
        {
            get { return (string) base["SsdForeignDefFile"]; }
            set { base["SsdForeignDefFile"] = value; }
        }

        [ConfigurationProperty("SsdForeignDefFile1", IsRequired = false)]
        public string SsdForeignDefFile1
        {
            get { return (string) base["SsdForeignDefFile1"]; }
            set { base["SsdForeignDefFile1"] = value; }
        }

        [ConfigurationProperty("SsdForeignDefFile2", IsRequired = false)]
        public string SsdForeignDefFile2
        {
            get { return (string) base["SsdForeignDefFile2"]; }
            set { base["SsdForeignDefFile2"] = value; }
        }
        
        [ConfigurationProperty("exitAllowed", IsRequired = true, DefaultValue = true)]
        public bool ExitAllowed
        {
            get { return (bool) base["exitAllowed"]; }
            set { base["exitAllowed"] = value; }
        }

        [ConfigurationProperty("name", IsRequired = false)]
        public string Name
        {
            get { return (string)base["name"]; }
            set { base["name"] = value; }
        }

        [ConfigurationProperty("customerDefault", IsRequired = false )]
        public int CustomerDefault
        {
            get { return (int) base["customerDefault"]; }
            set { base["customerDefault"] = value; }
        }

        [ConfigurationProperty("siteDefault", IsRequired = false )]
        public int SiteDefault
        {
            get { return (int) base["siteDefault"]; }
            set { base["siteDefault"] = value; }
        }

        [ConfigurationProperty("instanceDefault", IsRequired = false)]
        public int InstanceDefault
        {
            get { return (int) base["instanceDefault"]; }
            set { base["instanceDefault"] = value; }
        }

        [ConfigurationProperty("language", IsRequired = false, DefaultValue = 3079)]
        public int Language
        {
            get { return (int) base["language"]; }
            set { base["language"] = value; }
        }

        [ConfigurationProperty("defaultLanguage", IsRequired = false, DefaultValue = 3079)]
        public int DefaultLanguage
        {
            get { return (int) base["defaultLanguage"]; }
            set { base["defaultLanguage"] = value; }
        }

        [ConfigurationProperty("cstFile", IsRequired = false, DefaultValue = null)]
        public string CstFile
        {
            get { return (string) base["cstFile"]; }
            set { base["cstFile"] = value; }
        }

        [ConfigurationProperty("serialPortServerObjFile", IsRequired = false, DefaultValue = null)]
        public string SerialPortServerObjFile
        {
            get { return (string)base["serialPortServerObjFile"]; }
            set { base["serialPortServerObjFile"] = value; }
        }

        public static Sms2SsdUnitTestConfigurationSection LoadConfiguration(IDictionary<string, string> properties, Action<string> logger)
        {
            Sms2SsdUnitTestConfigurationSection sms2SsdConfiguration = null;
            var sectionGroupName = "sms2ssdunittestconfiguration";
            var configurationName = "default";
            var configList = new List<string>();

            try
            {
                var config = System.Configuration.ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);

                var sectionGroup = config.GetSectionGroup(sectionGroupName);
                if (sectionGroup == null)
                {
                    throw new ConfigurationErrorsException("No SectionGroup with name \"sms2ssdunittestconfiguration\" found.");
                }

                foreach (var configuration in sectionGroup.Sections.OfType<Sms2SsdUnitTestConfigurationSection>())
                {
                    if (Environment.MachineName.Equals(configuration.Name, StringComparison.OrdinalIgnoreCase))
                    {
                        configurationName = configuration.SectionInformation.Name;
                    }

                    configList.Add(configuration.SectionInformation.Name);
                    logger($"Found Configuration {configuration.SectionInformation.Name}");
                }

                // Override section Name via Property
                if (properties != null && properties.ContainsKey("configuration"))
                {
                    var conf = properties["configuration"];
                    if (configList.Contains(conf))
                    {
                        configurationName = conf;
                    }
                    else
                    {
                        logger("No configuration section with name " + conf + " found. => using " + configurationName + "!");
                    }
                }

                sms2SsdConfiguration = sectionGroup.Sections[configurationName] as Sms2SsdUnitTestConfigurationSection;
            }
            catch (Exception ex)
            {
                logger($"Error while reading Configuration.\n{ex}");
            }

            if (sms2SsdConfiguration == null)
            {
                throw new ConfigurationErrorsException(String.Format("No SectionGroup with name \"{0}.{1}\" found.", sectionGroupName, configurationName));
            }

            logger($"Using Configuration {sms2SsdConfiguration.SectionInformation.Name}");

            return sms2SsdConfiguration;
        }
    }
}
