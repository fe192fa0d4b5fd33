/*
 * Loads the draw data access layer settings from the "drawDataConfiguration" section group of an
 * executable's configuration file. Sections of this type are scanned, and one whose name attribute
 * equals the machine name is chosen; otherwise the section registered as "default" is used. Read
 * failures are logged, and the caller gets either a section or a ConfigurationErrorsException.
 */
namespace At.Soldera.Sms2.Shared.DrawDataAccessLayer.Configuration
{
    using System;
    using System.Collections.Generic;
    using System.Configuration;
    using System.Linq;

    using At.Soldera.Sms2.Shared.Utils.Configuration;

    public class DrawDataAccessLayerConfigurationSection : ConfigurationSection
    {
        [ConfigurationProperty("DrawDataAccessLayerService", IsRequired = false)]
        public DrawDataAccessLayerServiceElement DrawDataAccessLayerService
        {
            get { return (DrawDataAccessLayerServiceElement)this["DrawDataAccessLayerService"]; }
            set { this["DrawDataAccessLayerService"] = value; }
        }

        [ConfigurationProperty("name", IsRequired = false)]
        public string Name
        {
            get { return (string)this["name"]; }
            set { this["name"] = value; }
        }

        [ConfigurationProperty("description")]
        public string Description
        {
            get { return (string)this["description"]; }
            set { this["description"] = value; }
        }

        /// <summary>
        /// With assemblyFileName null, the running application's own configuration is opened;
        /// otherwise the configuration of the executable at that path is opened.
        /// </summary>
        public static DrawDataAccessLayerConfigurationSection LoadConfiguration(Action<string> logger, string assemblyFileName = null)
        {
            DrawDataAccessLayerConfigurationSection result = null;
            var defaultSection = "default";
            List<string> sections = new List<string>();
            try
            {
                ConfigurationSectionGroup configurationSectionGroup;


                // check if an assemblyFileNane was passed to this method and use that for opening the configuration file
                // if it was not passed use the configuration file from the current application domain.
                if (assemblyFileName == null) configurationSectionGroup = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None).GetSectionGroup("drawDataConfiguration");
                else configurationSectionGroup = ConfigurationManager.OpenExeConfiguration(assemblyFileName).GetSectionGroup("drawDataConfiguration");

                if (configurationSectionGroup == null)
                {
                    throw new ConfigurationErrorsException("No SectionGroup with name \"drawDataConfiguration\" found.");
                }

                foreach (DrawDataAccessLayerConfigurationSection section in configurationSectionGroup.Sections.OfType<DrawDataAccessLayerConfigurationSection>())
                {
                    // The comparison ignores case, so a section named "PC01" matches machine
                    // "pc01"; if several sections match, the last one in the group wins.
                    if (Environment.MachineName.Equals(section.Name, StringComparison.OrdinalIgnoreCase))
                    {
                        defaultSection = section.SectionInformation.Name;
                    }
                    sections.Add(section.SectionInformation.Name);
                    logger($"Found Configuration {section.SectionInformation.Name}");
                }

                // The indexer yields null when no section has that key, and the as-cast yields
                // null for a section of another type; both cases end in the exception below.
                result = configurationSectionGroup.Sections[defaultSection] as DrawDataAccessLayerConfigurationSection;
            }
            catch (Exception ex)
            {
                // Exceptions, including the missing-group one above, are only logged here; the
                // null check below turns them into one exception type.
                logger($"Error while reading Configuration.\n{ex}");
            }

            if (result == null)
            {
                // defaultSection still holds "default" unless a machine match was found before any
                // failure, so the message names the key that was looked up.
                throw new ConfigurationErrorsException($"No SectionGroup with name \"drawDataConfiguration.{defaultSection}\" found.");
            }

            logger($"Using Configuration {result.SectionInformation.Name}");

            return result;
        }
    }
}
