// A program that loads its configuration sections as a user's program does and prints what it chose.
using System;
using At.Soldera.Sms2.Shared.Utils;
using At.Soldera.Sms2.Shared.Utils.Configuration;

namespace ConfigProbe
{
    public static class Probe
    {
        public static void Main(string[] args)
        {
            // Parses the command line into a property map. The whole map goes to the section
            // loaders so they can choose a section from it; only "-kind" is read here.
            var properties = CommandlineArguments.GetPropertiesForCommandlineArguments(args);
            // When "-kind" is missing, kind stays null and the switch falls to the default branch,
            // which loads the main section.
            properties.TryGetValue("-kind", out var kind);
            switch (kind)
            {
                case "tester":
                    // Console.WriteLine is each loader's message sink, so any messages a loader
                    // writes while loading appear before the chosen= line.
                    Console.WriteLine("chosen={0}", Sms2SsdTesterConfigurationSection.LoadConfiguration(properties, Console.WriteLine).SectionInformation.Name);
                    break;
                case "unittest":
                    Console.WriteLine("chosen={0}", Sms2SsdUnitTestConfigurationSection.LoadConfiguration(properties, Console.WriteLine).SectionInformation.Name);
                    break;
                case "subsystem":
                    // The subsystem and database-export loaders take no property map, only the
                    // message callback.
                    var systems = SubsystemConfigurationSection.LoadConfiguration(Console.WriteLine).Subsystem;
                    Console.WriteLine("systems={0}", systems.Count);
                    break;
                case "dbexport":
                    var db = DbExportConfigurationSection.LoadConfiguration(Console.WriteLine);
                    Console.WriteLine("server={0} database={1}", db.Server, db.Database);
                    break;
                default:
                    var section = Sms2ConfigurationSection.LoadConfiguration(properties, Console.WriteLine);
                    Console.WriteLine("chosen={0} default={1} port={2}", section.SectionInformation.Name, Sms2ConfigurationSection.IsDefault, section.CentralService.Wcf.ServerPort);
                    foreach (var application in section.ExternalApplications.AllIds)
                        Console.WriteLine("application={0} {1}", application.Path, application.Mode);
                    break;
            }
        }
    }
}
