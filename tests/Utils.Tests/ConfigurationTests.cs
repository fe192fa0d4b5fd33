/*
 * Checks that configuration sections load by writing a generated app config next to a fresh copy
 * of the probe executable, running it under mono and searching its printed output. Config builds
 * that XML: a section group with one declaration and one body per name and attribute pair, and for
 * the main section type each body also gets a CentralService wcf serverPort. Run copies the DLLs
 * beside the probe so it resolves the same assemblies, then deletes the folder once the output is
 * read. The last test sets element properties directly and checks the values they compute.
 */
using System;
using System.Diagnostics;
using System.IO;
using At.Soldera.Sms2.Shared.Utils.Configuration;
using Xunit;

namespace Utils.Tests
{
    public class ConfigurationTests
    {
        static string Run(string config, string args)
        {
            // A new Guid-named folder per call means repeated or parallel runs never share an
            // executable or a config file.
            var dir = Path.Combine(Path.GetTempPath(), "probe-" + Guid.NewGuid());
            Directory.CreateDirectory(dir);
            var source = Path.GetDirectoryName(typeof(ConfigProbe.Probe).Assembly.Location);
            foreach (var file in Directory.GetFiles(source, "*.dll"))
                File.Copy(file, Path.Combine(dir, Path.GetFileName(file)));
            var exe = Path.Combine(dir, "ConfigProbe.exe");
            File.Copy(typeof(ConfigProbe.Probe).Assembly.Location, exe);
            // The runtime reads an executable's configuration from a file named after it with
            // ".config" appended, so the probe reads this XML.
            File.WriteAllText(exe + ".config", config);
            // The executable path is quoted so a temp path with spaces stays one argument. The
            // extra arguments are appended as given.
            var start = new ProcessStartInfo("mono", "\"" + exe + "\" " + args) { RedirectStandardOutput = true, UseShellExecute = false };
            using (var process = Process.Start(start))
            {
                // Stdout is read to the end before WaitForExit so the child cannot block on a full
                // output pipe.
                var output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                Directory.Delete(dir, true);
                return output;
            }
        }

        static string Config(params string[] sections) => Config("sms2configuration", typeof(Sms2ConfigurationSection), sections);

        /// <summary>
        /// Sections come in pairs: the name at an even index and extra attribute text at the next
        /// one. For ("default", "", "lab", "", "mine", x), i is 0, 2 and 4, giving ports 100, 102
        /// and 104.
        /// </summary>
        static string Config(string group, Type type, params string[] sections)
        {
            var declarations = "";
            var bodies = "";
            for (var i = 0; i < sections.Length; i += 2)
            {
                declarations += "<section name=\"" + sections[i] + "\" type=\"" + type.AssemblyQualifiedName + "\" />";
                // The extra text goes right after the element name, so " name=..." becomes an
                // attribute. Text that begins with ">" closes the start tag instead and lets child
                // elements follow, and the next ">" closes the last of them.
                bodies += "<" + sections[i] + sections[i + 1] + ">" + (type == typeof(Sms2ConfigurationSection) ? "<CentralService><wcf serverPort=\"" + (100 + i) + "\" /></CentralService>" : "") + "</" + sections[i] + ">";
            }
            return "<?xml version=\"1.0\"?><configuration><configSections><sectionGroup name=\"" + group + "\">" + declarations
                + "</sectionGroup></configSections><" + group + ">" + bodies + "</" + group + "></configuration>";
        }

        [Fact]
        public void SectionIsChosenByRequestThenMachineThenDefault()
        {
            // Only the "mine" section carries a name attribute, the lower-cased machine name.
            var config = Config("default", "", "lab", "", "mine", " name=\"" + Environment.MachineName.ToLowerInvariant() + "\"");
            // An explicit -c or -configuration name wins. With no argument the machine's section
            // is chosen. An unknown name also falls back to the machine's section, but
            // default=True then reports that the request was not met.
            Assert.Contains("chosen=lab default=False port=102", Run(config, "-c=lab"));
            Assert.Contains("chosen=lab default=False port=102", Run(config, "-configuration=lab"));
            Assert.Contains("chosen=mine default=False port=104", Run(config, ""));
            Assert.Contains("chosen=mine default=True port=104", Run(config, "-c=nowhere"));
            // With no section for this machine, an unknown request falls back to the section named
            // "default", port 100.
            Assert.Contains("chosen=default default=True port=100", Run(Config("default", "", "lab", ""), "-c=nowhere"));
            // The attribute text opens with ">" so externalApplications becomes a child of the
            // default section. The probe prints one application per line, in declaration order.
            var applications = Run(Config("default", "><externalApplications><add mode=\"Active\" path=\"a.exe\" text=\"A\" /><add mode=\"Passive\" path=\"b.exe\" text=\"B\" /></externalApplications", "lab", ""), "");
            Assert.Contains("application=a.exe Active" + Environment.NewLine + "application=b.exe Passive", applications);
        }

        [Fact]
        public void OtherSectionsLoad()
        {
            // The machine name keeps its case here, unlike in the first test, and the unit test
            // section is still expected to choose it.
            var mine = " name=\"" + Environment.MachineName + "\"";
            // -kind makes the probe read a different section type, and each type lives under its
            // own group name.
            Assert.Contains("chosen=lab", Run(Config("sms2ssdtesterconfiguration", typeof(Sms2SsdTesterConfigurationSection), "default", "", "lab", ""), "-kind=tester -c=lab"));
            Assert.Contains("chosen=mine", Run(Config("sms2ssdunittestconfiguration", typeof(Sms2SsdUnitTestConfigurationSection), "default", "", "mine", mine), "-kind=unittest -c=nowhere"));
            // The subsystem and database export sections are declared at top level, outside any
            // group, so this XML is written by hand rather than by Config.
            var sections = "<?xml version=\"1.0\"?><configuration><configSections>"
                + "<section name=\"sms2ssdsystemsconfiguration\" type=\"" + typeof(SubsystemConfigurationSection).AssemblyQualifiedName + "\" />"
                + "<section name=\"dbConfig\" type=\"" + typeof(DbExportConfigurationSection).AssemblyQualifiedName + "\" /></configSections>"
                + "<sms2ssdsystemsconfiguration><Systems><add sms2system=\"1\" sms1system=\"2\" /><add sms2system=\"3\" sms1system=\"4\" /></Systems></sms2ssdsystemsconfiguration>"
                + "<dbConfig server=\"db1\" user=\"u\" pass=\"p\" database=\"sms\" /></configuration>";
            Assert.Contains("systems=2", Run(sections, "-kind=subsystem"));
            Assert.Contains("server=db1 database=sms", Run(sections, "-kind=dbexport"));
        }

        [Fact]
        public void ElementsComputeTheirValues()
        {
            // InitialCatalog is read from an "Initial Catalog" or "Database" key, with surrounding
            // spaces and quotes removed. With no connection string it is an empty string.
            Assert.Equal("sms2", new SqlElement { ConnectionString = "Data Source=db;Initial Catalog=sms2;User Id=x" }.InitialCatalog);
            Assert.Equal("sms2", new SqlElement { ConnectionString = "Data Source=db; Initial Catalog='sms2'" }.InitialCatalog);
            Assert.Equal("sms2", new SqlElement { ConnectionString = "Data Source=db;Database=sms2" }.InitialCatalog);
            Assert.Equal(string.Empty, new SqlElement().InitialCatalog);

            var file = new FileInfoElement { Directory = "C:\\Avasys\\Application", Name = "Foo.exe", Parameter = "-a 1" };
            Assert.Equal("C:\\Avasys\\Application\\Foo.exe", file.FullName);
            // Key is FullName followed by a space and Parameter. In this example ServiceName is
            // the file name without its extension, plus the parameter, with spaces turned into
            // underscores.
            Assert.Equal("C:\\Avasys\\Application\\Foo.exe -a 1", file.Key);
            Assert.Equal("Foo_-a_1", file.ServiceName);

            var support = Path.Combine(Path.GetTempPath(), "support");
            var agent = new UpdateAgentElement { SupportPath = support };
            // DataPath is SupportPath plus "Data", and InfoPath adds "Info" below that.
            Assert.Equal(Path.Combine(support, "Data"), agent.DataPath);
            Assert.Equal(Path.Combine(support, "Data", "Info"), agent.InfoPath);

            var logging = new LoggingElement { Log4Path = Path.GetTempPath(), Log4ConfigPath = "relative/config" };
            // A relative Log4ConfigPath is not kept, and the getter returns
            // Constants.LoggingConfigFolder. Because the expected value reads that static at run
            // time, the check holds even after another test changes the folder roots.
            Assert.Equal(At.Soldera.Sms2.Shared.Utils.Constants.LoggingConfigFolder, logging.Log4ConfigPath);
            // SupportPath is two directory levels above the logging config path.
            Assert.Equal(Path.GetDirectoryName(Path.GetDirectoryName(logging.Log4ConfigPath)), logging.SupportPath);
        }
    }
}
