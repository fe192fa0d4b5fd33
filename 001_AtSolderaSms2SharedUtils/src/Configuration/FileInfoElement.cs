/*
 * Describes an executable for supervision: its directory, file name, parameters, start mode, and
 * startup and shutdown ordering values. Derived strings combine these into a full path, a key made
 * of path plus parameters, and a service name with the extension dropped and spaces replaced.
 * Directory, name and parameter are trimmed on every read.
 */
namespace At.Soldera.Sms2.Shared.Utils.Configuration
{
    using System;
    using System.Configuration;

    public class FileInfoElement : ConfigurationElement
    {
        public enum Mode
        {
            Process,
            AutoService,
            ManualService,
            DisabledService,
            Error
        }

        public string FullName
        {
            get
            {
                // Reading FullName writes the directory back with a trailing backslash, so this
                // getter changes the stored attribute. For example, directory
                // C:\Avasys\Application and name Foo.exe give C:\Avasys\Application\Foo.exe.
                if (!this.Directory.EndsWith("\\"))
                {
                    this.Directory = this.Directory + "\\";
                }

                return this.Directory + this.Name;
            }
        }

        [ConfigurationProperty("directory", IsRequired = true)]
        public string Directory
        {
            get { return ((string)this["directory"]).Trim(); }
            set { this["directory"] = value; }
        }

        public string Key
        {
            // Trim drops the separating space when parameter is empty. So C:\X\Foo.exe keys as
            // C:\X\Foo.exe with no parameter, and as C:\X\Foo.exe -a with parameter -a.
            get { return string.Format("{0} {1}", this.FullName, this.Parameter).Trim(); }
        }

        [ConfigurationProperty("name", IsRequired = true)]
        public string Name
        {
            get { return ((string)this["name"]).Trim(); }
            set { this["name"] = value; }
        }

        [ConfigurationProperty("parameter", IsRequired = false, DefaultValue = "")]
        public string Parameter
        {
            get { return ((string)this["parameter"]).Trim(); }
            set { this["parameter"] = value; }
        }

        public string ServiceName 
        {
            get
            {
                var name = this.Name;
                // The match is case-sensitive, so only a lowercase .exe suffix is removed.
                if (name.EndsWith(".exe"))
                {
                    name = name.Substring(0, name.Length - 4);
                }

                // For example, name Foo.exe with parameter -a 1 gives Foo -a 1, then Foo_-a_1.
                return string.Format("{0} {1}", name, this.Parameter).Trim().Replace(" ", "_");
            }
        }

        [ConfigurationProperty("startmode", IsRequired = false, DefaultValue = Mode.Process)]
        public Mode StartMode
        {
            get
            {
                try
                {
                    // Any exception while converting the stored value yields Mode.Error instead of
                    // propagating to the caller.
                    return (Mode)Enum.ToObject(typeof(Mode), this["startmode"]);
                }
                catch (Exception)
                {
                    return Mode.Error;
                }
            }

            set { this["startmode"] = value; }
        }

        [ConfigurationProperty("startupPrio", IsRequired = false, DefaultValue = 0)]
        public int StartupPrio
        {
            get { return (int)this["startupPrio"]; }
            set { this["startupPrio"] = value; }
        }

        [ConfigurationProperty("startupDelay", IsRequired = false, DefaultValue = 0)]
        public int StartupDelay
        {
            get { return (int)this["startupDelay"]; }
            set { this["startupDelay"] = value; }
        }

        [ConfigurationProperty("shutdownPrio", IsRequired = false, DefaultValue = 0)]
        public int ShutdownPrio
        {
            get { return (int)this["shutdownPrio"]; }
            set { this["shutdownPrio"] = value; }
        }

        [ConfigurationProperty("shutdownDelay", IsRequired = false, DefaultValue = 0)]
        public int ShutdownDelay
        {
            get { return (int)this["shutdownDelay"]; }
            set { this["shutdownDelay"] = value; }
        }
    }
}
