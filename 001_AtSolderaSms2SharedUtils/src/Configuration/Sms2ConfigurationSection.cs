/*
 * Maps the main configuration section onto typed children: one nested element per service or
 * component, a few element collections, and some plain attributes. Only CentralService is
 * required. The other children may be left out and then read back as elements with default values.
 * LoadConfiguration opens the running executable's configuration file and scans every section of
 * this type in the sms2configuration group. It picks one by explicit request, then by machine
 * name, then by the key default. It records in the static IsDefault whether a requested name was
 * missing.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;

namespace At.Soldera.Sms2.Shared.Utils.Configuration
{
    public class Sms2ConfigurationSection : ConfigurationSection
    {
        #region Configuration

        /// <summary>
        /// Required: a section without a CentralService element fails to load. Because
        /// LoadConfiguration reads every section of the group, one such section stops the whole
        /// load.
        /// </summary>
        [ConfigurationProperty("CentralService", IsRequired = true)]
        public CentralServiceElement CentralService
        {
            get
            {
                return ((CentralServiceElement)this["CentralService"]);
            }
            set
            {
                this["CentralService"] = value;
            }
        }

        /// <summary>
        /// Optional: an absent Central element reads as an element with default values.
        /// ElementInformation.IsPresent tells whether it was actually written.
        /// </summary>
        [ConfigurationProperty("Central", IsRequired = false)]
        public CentralElement Central
        {
            get
            {
                return ((CentralElement)this["Central"]);
            }
            set
            {
                this["Central"] = value;
            }
        }

        [ConfigurationProperty("DataAccessService", IsRequired = false)]
        public DataAccessServiceElement DataAccessService
        {
            get
            {
                return ((DataAccessServiceElement)this["DataAccessService"]);
            }
            set
            {
                this["DataAccessService"] = value;
            }
        }

        [ConfigurationProperty("MsgRenderService", IsRequired = false)]
        public MsgRenderServiceElement MsgRenderService
        {
            get
            {
                return ((MsgRenderServiceElement)this["MsgRenderService"]);
            }
            set
            {
                this["MsgRenderService"] = value;
            }
        }

        [ConfigurationProperty("ArchiveService", IsRequired = false)]
        public ArchiveServiceElement ArchiveService
        {
            get
            {
                return ((ArchiveServiceElement)this["ArchiveService"]);
            }
            set
            {
                this["ArchiveService"] = value;
            }
        }

        [ConfigurationProperty("EvalService", IsRequired = false)]
        public EvalServiceElement EvalService
        {
            get
            {
                return ((EvalServiceElement)this["EvalService"]);
            }
            set
            {
                this["EvalService"] = value;
            }
        }

        [ConfigurationProperty("SsdService", IsRequired = false)]
        public SsdServiceElement SsdService
        {
            get
            {
                return ((SsdServiceElement)this["SsdService"]);
            }
            set
            {
                this["SsdService"] = value;
            }
        }

        [ConfigurationProperty("ProcessDiagnosticService", IsRequired = false)]
        public ProcessDiagnosticServiceElement ProcessDiagnosticService
        {
            get
            {
                return ((ProcessDiagnosticServiceElement)this["ProcessDiagnosticService"]);
            }
            set
            {
                this["ProcessDiagnosticService"] = value;
            }
        }

        [ConfigurationProperty("Hi", IsRequired = false)]
        public HiElement Hi
        {
            get
            {
                return ((HiElement)this["Hi"]);
            }
            set
            {
                this["Hi"] = value;
            }
        }

        [ConfigurationProperty("WebApi", IsRequired = false)]
        public WebApiElement WebApi
        {
            get
            {
                return ((WebApiElement)this["WebApi"]);
            }
            set
            {
                this["WebApi"] = value;
            }
        }

        [ConfigurationProperty("Ssd", IsRequired = false)]
        public SsdElement Ssd
        {
            get
            {
                return ((SsdElement)this["Ssd"]);
            }
            set
            {
                this["Ssd"] = value;
            }
        }

        [ConfigurationProperty("Demon", IsRequired = false)]
        public DemonElement Demon
        {
            get
            {
                return (DemonElement)this["Demon"];
            }
            set
            {
                this["Demon"] = value;
            }
        }

        [ConfigurationProperty("AccessModule", IsRequired = false)]
        public AccessModuleElement AccessModule
        {
            get
            {
                return (AccessModuleElement)this["AccessModule"];
            }
            set
            {
                this["AccessModule"] = value;
            }
        }

        [ConfigurationProperty("Video", IsRequired = false)]
        public VideoElement Video
        {
            get
            {
                return (VideoElement)this["Video"];
            }
            set
            {
                this["Video"] = value;
            }
        }

        [ConfigurationProperty("DVS", IsRequired = false)]
        public DVSElement DVS
        {
            get
            {
                return (DVSElement)this["DVS"];
            }
            set
            {
                this["DVS"] = value;
            }
        }

        /// <summary>
        /// A collection of entries rather than a single element, and it reads as an empty
        /// collection when absent.
        /// </summary>
        [ConfigurationProperty("DvsReplicate", IsRequired = false)]
        public DvsReplicateElementCollection DvsReplicate
        {
            get
            {
                return (DvsReplicateElementCollection)this["DvsReplicate"];
            } 
            set
            {
                this["DvsReplicate"] = value;
            }
        }

        [ConfigurationProperty("PolicyService", IsRequired = false)]
        public PolicyServiceElement PolicyService
        {
            get
            {
                return (PolicyServiceElement)this["PolicyService"];
            }
            set
            {
                this["PolicyService"] = value;
            }
        }

        /// <summary>
        /// Also an element collection, empty when absent.
        /// </summary>
        [ConfigurationProperty("Watchdog", IsRequired = false)]
        public WatchdogElementCollection Watchdog
        {
            get
            {
                return (WatchdogElementCollection)this["Watchdog"];
            }
            set
            {
                this["Watchdog"] = value;
            }
        }

        [ConfigurationProperty("UpdateAgent", IsRequired = false)]
        public UpdateAgentElement UpdateAgent
        {
            get
            {
                return (UpdateAgentElement)this["UpdateAgent"];
            }
            set
            {
                this["UpdateAgent"] = value;
            }
        }

        [ConfigurationProperty("UpdateServer", IsRequired = false)]
        public UpdateServerElement UpdateServer
        {
            get
            {
                return (UpdateServerElement)this["UpdateServer"];
            }
            set
            {
                this["UpdateServer"] = value;
            }
        }

        [ConfigurationProperty("DvsPolicyService", IsRequired = false)]
        public DvsPolicyServiceElement DvsPolicyService
        {
            get
            {
                return (DvsPolicyServiceElement)this["DvsPolicyService"];
            }
            set
            {
                this["DvsPolicyService"] = value;
            }
        }

        [ConfigurationProperty("DrawDataAccessLayerService", IsRequired = false)]
        public DrawDataAccessLayerServiceElement DrawDataAccessLayerService
        {
            get
            {
                return (DrawDataAccessLayerServiceElement)this["DrawDataAccessLayerService"];
            }
            set
            {
                this["DrawDataAccessLayerService"] = value;
            }
        }

        [ConfigurationProperty("AdSync", IsRequired = false)]
        public AdSyncElement AdSync
        {
            get
            {
                return (AdSyncElement)this["AdSync"];
            }
            set
            {
                this["AdSync"] = value;
            }
        }

        [ConfigurationProperty("Downloader", IsRequired = false)]
        public DownloaderElement Downloader
        {
            get
            {
                return (DownloaderElement)this["Downloader"];
            }
            set
            {
                this["Downloader"] = value;
            }
        }

        /// <summary>
        /// LoadConfiguration compares this value, ignoring case, with the machine name. The key
        /// that gets selected and logged is SectionInformation.Name, not this value.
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
        /// No IsRequired setting, so the attribute is optional, and an absent description reads as
        /// an empty string.
        /// </summary>
        [ConfigurationProperty("description")]
        public string Description
        {
            get
            {
                return (string)this["description"];
            }
            set
            {
                this["description"] = value;
            }
        }

        /// <summary>
        /// Element names are case-sensitive XML names: debug and externalApplications must be
        /// written in lower case, while the service elements start with an upper-case letter.
        /// </summary>
        [ConfigurationProperty("debug", IsRequired = false)]
        public DebugElement Debug
        {
            get
            {
                return (DebugElement)this["debug"];
            }
            set
            {
                this["debug"] = value;
            }
        }

        [ConfigurationProperty("gibraltarEnabled", IsRequired = false, DefaultValue = false)]
        public bool GibraltarEnabled
        {
            get
            {
                return (bool)this["gibraltarEnabled"];
            }
            set
            {
                this["gibraltarEnabled"] = value;
            }
        }

        [ConfigurationProperty("externalApplications", IsRequired = false)]
        public ExternalApplicationElementCollection ExternalApplications
        {
            get
            {
                return (ExternalApplicationElementCollection)this["externalApplications"];
            }
            set
            {
                this["externalApplications"] = value;
            }
        }

        [ConfigurationProperty("Logging", IsRequired = false)]
        public LoggingElement Logging
        {
            get
            {
                return (LoggingElement)this["Logging"];
            }
            set
            {
                this["Logging"] = value;
            }
        }


        [ConfigurationProperty("SessionManager", IsRequired = false)]
        public SessionManagerElement SessionManager
        {
            get
            {
                return (SessionManagerElement)this["SessionManager"];
            }
            set
            {
                this["SessionManager"] = value;
            }
        }

        [ConfigurationProperty("Gibraltar", IsRequired = false)]
        public GibraltarElement Gibraltar
        {
            get
            {
                return (GibraltarElement)this["Gibraltar"];
            }
            set
            {
                this["Gibraltar"] = value;
            }
        }
        /// <summary>
        /// Static, so it is shared by all callers and reflects only the most recent
        /// LoadConfiguration call. True means a requested configuration name was not found, even if
        /// a machine-matched section was used instead. It stays false when no name was requested.
        /// </summary>
        public static bool IsDefault { get; private set; }

        /// <summary>
        /// Returns the chosen section or throws ConfigurationErrorsException. properties may be
        /// null. logger is called on every path, errors included, so it must not be null.
        /// </summary>
        public static Sms2ConfigurationSection LoadConfiguration(IDictionary<string, string> properties, Action<string> logger)
        {
            Sms2ConfigurationSection configurationSection = null;
            string configName = "default";
            List<string> configurationList = new List<string>(); 
            try
            {
                // Reset first, so the value from an earlier call does not survive a load where the
                // requested name is found or no name is requested.
                IsDefault = false;
                var sectionGroup = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None)
                    .GetSectionGroup("sms2configuration");
                if (sectionGroup == null)
                {
                    throw new ConfigurationErrorsException("No SectionGroup with name \"sms2configuration\" found.");
                }
                // Collects every section key of this type. A section whose name attribute equals
                // the machine name, ignoring case, becomes the candidate, and a later match
                // replaces an earlier one.
                foreach (var section in sectionGroup.Sections.OfType<Sms2ConfigurationSection>())
                {

                    if (Environment.MachineName.Equals(section.Name, StringComparison.OrdinalIgnoreCase))
                    {
                        configName = section.SectionInformation.Name;
                    }
                    configurationList.Add(section.SectionInformation.Name);
                    logger.Invoke(string.Format("Found Configuration {0}", section.SectionInformation.Name));
                }
                // A requested name wins over the machine match only if it is in the list, compared
                // case-sensitively. Example: machine PC1, sections default and lab with
                // name="pc1", and configuration=test. test is not listed, so lab stays selected,
                // the miss is logged and IsDefault becomes true.
                if (properties != null && properties.ContainsKey("configuration"))
                {
                    string configNameFromEnv = properties["configuration"];

                    if (configurationList.Contains(configNameFromEnv))
                        configName = configNameFromEnv;
                    else
                    {
                        logger.Invoke("No configuration section with name " + configNameFromEnv + " found. => using " + configName + "!");
                        IsDefault = true;
                    }
                }
                // The as cast gives null for a missing key or for a section of another type, and
                // the check below turns that into an error.
                configurationSection = sectionGroup.Sections[configName] as Sms2ConfigurationSection;
            }
            catch (Exception ex)
            {
                // Exceptions are only logged here, including the missing-group one thrown above.
                // The caller sees the exception thrown below instead, which reports configName and
                // not the original cause.
                logger.Invoke(String.Format("Error while reading Configuration.\n{0}", ex));
            }
            // configName may still be default here, so the message does not always name a section
            // that was actually tried.
            if (configurationSection == null)
            {
                throw new ConfigurationErrorsException(string.Format("No SectionGroup with name \"sms2configuration.{0}\" found.", configName));
            }
            // Logs the key of the chosen section, not its name attribute.
            logger.Invoke(string.Format("Using Configuration {0}", configurationSection.SectionInformation.Name));
            return configurationSection;
        }

    #endregion
    }
}
