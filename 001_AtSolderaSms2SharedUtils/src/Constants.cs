/*
 * Supplies fixed defaults and a tree of folder paths built from three settable roots: the Avasys
 * folder, the support folder and the deployment folder. A root's getter accepts the stored value
 * only when it starts with the name of a ready fixed drive; otherwise it returns a default. All
 * other folder properties are recomputed from the roots on every read, so changing a root moves
 * every folder below it.
 */
namespace At.Soldera.Sms2.Shared.Utils
{
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;

    public static class Constants
    {
        public const string ServicePrefix = "AVASYS";
        public const int LoggingRetentionDaysDefault = 7;
        public const int DumpRetentionDaysDefault = 31;
        public const int CleanupTimeDefault = 180;

        public const int PreserveBackupDefault = 7;

        /// <summary>
        /// Folder names combined into the paths below; SupportLoggingPath is used both under the
        /// data folder and under the config folder.
        /// </summary>
        public const string SupportLoggingPath = "Logging";
        private const string ApplicationPath = "Application";
        public const string BackupPath = "Backup";
        private const string ConfigShortPath = "Config";
        public const string DplsBackupPath = "ServerBackup";

        public const int SqlCommandTimeout = 1200;

        /// <summary>
        /// Backing values for the settable roots, shared by the whole process and written by
        /// configuration getters such as those of UpdateServerElement.
        /// </summary>
        private static string supportFolder;
        private static string avasysFolder;
        private static string deploymentFolder;

        public static string ApplicationFolder
        {
            get
            {
                return Path.Combine(AvasysFolder, ApplicationPath);
            }
        }

        public static string DeploymentFolder
        {
            get
            {
                // StartsWith is case-sensitive against drive names such as D:\, so a stored
                // d:\Deploy is rejected and the default under AvasysFolder is used.
                if (string.IsNullOrEmpty(deploymentFolder)
                    || !FixedDrives.Any(x => deploymentFolder.StartsWith(x.Name)))
                {
                    // Follows AvasysFolder: for example, C:\Avasys\Deployment when no root is set.
                    return Path.Combine(AvasysFolder, "Deployment");
                }

                return deploymentFolder;
            }

            set
            {
                deploymentFolder = value;
            }
        }

        public static string ReportsFolder
        {
            get
            {
                return Path.Combine(ApplicationFolder, "Reports");
            }
        }

        public static string ReportsIntegratedFolder
        {
            get
            {
                return Path.Combine(ReportsFolder, "Integrated");
            }
        }

        public static string MandatoryFolder
        {
            get
            {
                return Path.Combine(AvasysFolder, "Mandatory");
            }
        }

        public static string InstallFolder
        {
            get
            {
                return Path.Combine(AvasysFolder, "Install");
            }
        }

        public static string AvasysInfoFolder
        {
            get
            {
                return Path.Combine(SupportFolder, "AVASYSINFO");
            }
        }

        public static string AvasysDataFolder
        {
            get { return Path.Combine(AvasysFolder, "Data"); }
        }

        public static string AvasysDataStateCacheFolder
        {
            get { return Path.Combine(AvasysDataFolder, "StateCache"); }
        }

        /// <summary>
        /// With a fixed D drive and no support root set, this is D:\Avasys\Support\Data. The Info,
        /// Logging, Dumps, Backup, Export and Import folders sit directly below it.
        /// </summary>
        public static string DataFolder
        {
            get
            {
                return Path.Combine(SupportFolder, "Data");
            }
        }

        public static string InfoDataFolder
        {
            get
            {
                return Path.Combine(DataFolder, "Info");
            }
        }

        public static string LoggingDataFolder
        {
            get
            {
                return Path.Combine(DataFolder, SupportLoggingPath);
            }
        }

        public static string DumpDataFolder
        {
            get
            {
                return Path.Combine(DataFolder, "Dumps");
            }
        }

        public static string BackupDataFolder
        {
            get
            {
                return Path.Combine(DataFolder, BackupPath);
            }
        }

        public static string ExportDataFolder
        {
            get { return Path.Combine(DataFolder, "Export"); }
        }

        public static string ImportDataFolder
        {
            get { return Path.Combine(DataFolder, "Import"); }
        }

        public static string DataTempFolder
        {
            get
            {
                // Not a subfolder: Temp is appended to the data folder's name, giving for example
                // D:\Avasys\Support\DataTemp.
                return TempFolder(DataFolder);
            }
        }

        public static string ConfigFolder
        {
            get
            {
                return Path.Combine(SupportFolder, "Configuration");
            }
        }

        public static string LoggingConfigFolder
        {
            get
            {
                // Nested two levels under the support folder, for example
                // D:\Avasys\Support\Configuration\Logging; LoggingElement goes up exactly that
                // depth to derive the support path.
                return Path.Combine(ConfigFolder, SupportLoggingPath);
            }
        }

        public static string ScriptsFolder
        {
            get
            {
                return Path.Combine(SupportFolder, "Scripts");
            }
        }

        public static string DefaultDplaBackupFolder
        {
            get
            {
                return Path.Combine(SupportFolder, "LocalBackup");
            }
        }

        public static string DefaultDplsBackupFolder
        {
            get
            {
                return Path.Combine(SupportFolder, DplsBackupPath);
            }
        }

        public static string BackupFolder
        {
            get
            {
                // Lies under InstallFolder, not under the support or data backup folders: for
                // example, C:\Avasys\Install\Backup, with its Application and Config subfolders.
                return Path.Combine(InstallFolder, BackupPath);
            }
        }

        public static string ApplicationBackupFolder
        {
            get
            {
                return Path.Combine(BackupFolder, ApplicationPath);
            }
        }

        public static string ConfigBackupFolder
        {
            get
            {
                return Path.Combine(BackupFolder, ConfigShortPath);
            }
        }

        public static string ConfigDeploymentFolder
        {
            get
            {
                // Built from DeploymentFolder, so it follows a stored deployment root when that
                // root passes the drive check; by default it is C:\Avasys\Deployment\Config.
                return Path.Combine(DeploymentFolder, ConfigShortPath);
            }
        }

        public static string ConfigInstallFolder
        {
            get
            {
                return Path.Combine(InstallFolder, ConfigShortPath);
            }
        }

        public static string ReleaseDeploymentFolder
        {
            get
            {
                return Path.Combine(DeploymentFolder, "Release");
            }
        }

        public static string DefaultAvasysFolder
        {
            get
            {
                return @"C:\Avasys";
            }
        }

        public static string AvasysFolder
        {
            get
            {
                // Same drive check as the other roots; when it fails, the default is returned
                // without any drive check of its own.
                if (string.IsNullOrEmpty(avasysFolder)
                    || !FixedDrives.Any(x => avasysFolder.StartsWith(x.Name)))
                {
                    return DefaultAvasysFolder;
                }

                return avasysFolder;
            }

            set
            {
                avasysFolder = value;
            }
        }

        public static string DefaultSupportFolder
        {
            get
            {
                // Picks drive D when any ready fixed drive's name starts with D, in any case.
                // Replacing the first character of C:\Avasys gives D:\Avasys\Support; otherwise
                // the result is C:\Avasys\Support.
                if (FixedDrives.Any(x => x.Name.StartsWith("D", System.StringComparison.InvariantCultureIgnoreCase)))
                {
                    return Path.Combine("D" + DefaultAvasysFolder.Remove(0, 1), "Support");
                }

                return Path.Combine(DefaultAvasysFolder, "Support");
            }
        }

        public static string SupportFolder
        {
            get
            {
                // A support root set through the setter is ignored, not cleared, while it fails
                // the drive check. It takes effect again once its drive is ready.
                if (string.IsNullOrEmpty(supportFolder)
                    || !FixedDrives.Any(x => supportFolder.StartsWith(x.Name)))
                {
                    return DefaultSupportFolder;
                }

                return supportFolder;
            }

            set
            {
                supportFolder = value;
            }
        }

        public static string DatabaseFolder
        {
            get
            {
                return Path.Combine(AvasysFolder, "Database");
            }
        }

        public static string ExternalComponentFoxitReader
        {
            get
            {
                // Built by string concatenation under ApplicationFolder:
                // C:\Avasys\Application\ExternalComponents\ plus the file name when no root is
                // set.
                return ApplicationFolder + "\\ExternalComponents\\FoxitReader.exe";
            }
        }

        /// <summary>
        /// Extension method that resolves the path to full form, strips one trailing backslash,
        /// then appends Temp with no separator and resolves again.
        /// </summary>
        public static string TempFolder(this string path)
        {
            // ensure no trailing "\\"
            var completePath = Path.GetFullPath(path);
            if (completePath.EndsWith("\\"))
            {
                completePath = completePath.Remove(completePath.Length - 1, 1);
            }

            return Path.GetFullPath(completePath + "Temp");
        }

        /// <summary>
        /// Queries the drives anew on each enumeration, keeping only fixed drives that are ready
        /// and whose root directory exists; every root getter pays this cost on each read.
        /// </summary>
        public static IEnumerable<DriveInfo> FixedDrives
        {
            get
            {
                return DriveInfo.GetDrives()
                    .Where(x => x.DriveType.Equals(DriveType.Fixed) && x.IsReady && x.RootDirectory.Exists);
            }
        }
    }
}
