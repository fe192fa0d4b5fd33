/*
 * Configuration elements of the section whose values no code in these libraries reads; the
 * programs that own them read them. They stay plain elements.
 */
using System.Configuration;

namespace At.Soldera.Sms2.Shared.Utils.Configuration
{
    public class RedisElement : ConfigurationElement { }

    public class ComElement : ConfigurationElement { }

    public class ArchiveServiceElement : ConfigurationElement { }

    public class ProcessDiagnosticServiceElement : ConfigurationElement { }

    public class HiElement : ConfigurationElement { }

    public class WebApiElement : ConfigurationElement { }

    public class AccessModuleElement : ConfigurationElement { }

    public class DVSElement : ConfigurationElement { }

    public class AdSyncElement : ConfigurationElement { }

    public class DownloaderElement : ConfigurationElement { }

    public class DebugElement : ConfigurationElement { }

    public class SessionManagerElement : ConfigurationElement { }

    public class GibraltarElement : ConfigurationElement { }
}
