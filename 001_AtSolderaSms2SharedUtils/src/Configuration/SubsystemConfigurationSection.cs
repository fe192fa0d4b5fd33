/*
 * Defines the configuration section that lists subsystem code mappings as add items under a
 * Systems collection, and loads it by its fixed section name.
 */
namespace At.Soldera.Sms2.Shared.Utils.Configuration
{
    using System;
    using System.Configuration;

    public class SubsystemConfigurationSection : ConfigurationSection
    {
        public const string SectionName = "sms2ssdsystemsconfiguration";

        [ConfigurationCollection(typeof(SubsystemElementCollection), AddItemName = "add")]
        [ConfigurationProperty("Systems", IsDefaultCollection = false)]
        public SubsystemElementCollection Subsystem
        {
            get { return (SubsystemElementCollection)this["Systems"]; }
        }

        /// <summary>
        /// Read errors are only logged. A missing section, one of another type, or one that failed
        /// to load all end in a ConfigurationErrorsException naming the section, so the method
        /// never returns null.
        /// </summary>
        public static SubsystemConfigurationSection LoadConfiguration(Action<string> logger)
        {
            SubsystemConfigurationSection config = null;
            try
            {
                config = ConfigurationManager.GetSection(SectionName) as SubsystemConfigurationSection;
            }
            catch (Exception ex)
            {
                logger(string.Format("Error while reading Configuration.\n{0}", ex));
            }

            if (config == null)
            {
                throw new ConfigurationErrorsException(string.Format("No Section with name \"{0}\" found.", SectionName));
            }

            logger(string.Format("Using Configuration {0}", config.SectionInformation.Name));
            
            return config;
        }
    }
}
