/*
 * Resolves the update server's folder settings, each falling back to a default from Constants when
 * its attribute is empty or holds invalid path characters. Before taking a support-based default,
 * a getter pushes SupportPath into Constants.SupportFolder, and SupportPath in turn pushes
 * AvasysPath into Constants.AvasysFolder. Reading these properties therefore changes process-wide
 * static state. Every result passes through Path.GetFullPath, so relative values resolve against
 * the current directory.
 */
namespace At.Soldera.Sms2.Shared.Utils.Configuration
{
    using System.Configuration;
    using System.IO;

    public class UpdateServerElement : ConfigurationElement
    {
        [ConfigurationProperty("smsObjectId")]
        public SmsObjectIdElement SmsObjectId
        {
            get { return (SmsObjectIdElement)this["smsObjectId"]; }
            set { this["smsObjectId"] = value; }
        }

        [ConfigurationProperty("wcf", IsRequired = true)]
        public WcfElement Wcf
        {
            get { return (WcfElement)this["wcf"]; }
            set { this["wcf"] = value; }
        }
        
        [StringValidator(MaxLength = 260)]
        [ConfigurationProperty("deploymentRoot")]
        public string DeploymentRoot
        {
            get 
            {
                var path = (string)this["deploymentRoot"];
                if (!CheckPath(path))
                {
                    // DeploymentFolder is built from Constants.AvasysFolder, which this chain
                    // updates only when supportPath is also unset.
                    Constants.SupportFolder = this.SupportPath;
                    path = Constants.DeploymentFolder;
                }
                
                return Path.GetFullPath(path);
            }

            set { this["deploymentRoot"] = value; }
        }

        [StringValidator(MaxLength = 260)]
        [ConfigurationProperty("avasysInfoRoot")]
        public string AvasysInfoRoot
        {
            get 
            {
                var path = (string)this["avasysInfoRoot"];
                if (!CheckPath(path))
                {
                    Constants.SupportFolder = this.SupportPath;
                    path = Constants.AvasysInfoFolder;
                }

                return Path.GetFullPath(path);
            }

            set { this["avasysInfoRoot"] = value; }
        }

        [StringValidator(MaxLength = 260)]
        [ConfigurationProperty("avasysImport")]
        public string AvasysImport
        {
            get
            {
                var path = (string)this["avasysImport"];
                if (!CheckPath(path))
                {
                    Constants.SupportFolder = this.SupportPath;
                    // DataTempFolder appends Temp directly to the data folder's name: for example,
                    // D:\Avasys\Support\Data becomes D:\Avasys\Support\DataTemp.
                    path = Constants.DataTempFolder;
                }

                return Path.GetFullPath(path);
            }

            set { this["avasysImport"] = value; }
        }

        [StringValidator(MaxLength = 260)]
        [ConfigurationProperty("backupRoot")]
        public string BackupRoot
        {
            get 
            {
                var path = (string)this["backupRoot"];
                if (!CheckPath(path))
                {
                    Constants.SupportFolder = this.SupportPath;
                    // Example with nothing configured, a fixed D drive and no statics set earlier:
                    // AvasysPath gives C:\Avasys and SupportPath gives D:\Avasys\Support, so the
                    // result is D:\Avasys\Support\ServerBackup.
                    path = Constants.DefaultDplsBackupFolder;
                }

                return Path.GetFullPath(path);
            }

            set { this["backupRoot"] = value; }
        }

        [ConfigurationProperty("supportPath")]
        public string SupportPath
        {
            get 
            {
                var path = (string)this["supportPath"];
                if (!CheckPath(path))
                {
                    // The support default does not depend on AvasysFolder; this assignment only
                    // affects later Constants folders built from AvasysFolder.
                    Constants.AvasysFolder = this.AvasysPath;
                    path = Constants.SupportFolder;
                }

                return Path.GetFullPath(path);
            }

            set { this["supportPath"] = value; }
        }

        [ConfigurationProperty("avasysPath")]
        public string AvasysPath
        {
            get 
            {
                var path = (string)this["avasysPath"];
                if (!CheckPath(path))
                {
                    path = Constants.AvasysFolder;
                }

                return Path.GetFullPath(path);
            }

            set { this["avasysPath"] = value; }
        }

        /// <summary>
        /// Accepts any non-empty string free of invalid path characters; it does not check that the
        /// folder or drive exists.
        /// </summary>
        private static bool CheckPath(string value)
        {
            if (!string.IsNullOrEmpty(value) && value.IndexOfAny(Path.GetInvalidPathChars()) == -1)
            {
                return true;
            }

            return false;
        }
    }
}
