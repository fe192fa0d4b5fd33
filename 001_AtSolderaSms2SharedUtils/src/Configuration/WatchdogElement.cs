/*
 * Maps one supervised program entry, holding a required Executable child that describes the file,
 * its parameters and its start settings.
 */
namespace At.Soldera.Sms2.Shared.Utils.Configuration
{
    using System.Configuration;

    public class WatchdogElement : ConfigurationElement
    {
        [ConfigurationProperty("Executable", IsRequired = true)]
        public FileInfoElement Executable
        {
            get { return (FileInfoElement)this["Executable"]; }
            set { this["Executable"] = value; }
        }
    }
}
