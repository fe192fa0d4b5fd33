// A program that loads its sms2configuration section as a user's program does and prints what it chose.
using System;
using At.Soldera.Sms2.Shared.Utils;
using At.Soldera.Sms2.Shared.Utils.Configuration;

namespace ConfigProbe
{
    public static class Probe
    {
        public static void Main(string[] args)
        {
            var section = Sms2ConfigurationSection.LoadConfiguration(CommandlineArguments.GetPropertiesForCommandlineArguments(args), Console.WriteLine);
            Console.WriteLine("chosen={0} default={1} port={2}", section.SectionInformation.Name, Sms2ConfigurationSection.IsDefault, section.CentralService.Wcf.ServerPort);
        }
    }
}
