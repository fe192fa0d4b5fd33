/*
 * Maps an update agent's configuration section onto typed properties, each reading or writing the
 * ConfigurationElement indexer under its attribute name. The extension lists are stored as one
 * comma-joined string and turned into a list on read. The path getters resolve fallbacks at read
 * time. InfoPath, DataPath and ScriptsPath first write the resolved SupportPath into the static
 * Constants.SupportFolder, so reading them changes state shared with every other user of
 * Constants. CommonDatabasePath reaches the same write through DataPath.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;

namespace At.Soldera.Sms2.Shared.Utils.Configuration
{
	public class UpdateAgentElement : ConfigurationElement
	{
		#region Properties
		/// <summary>
		/// Web Services
		/// </summary>
		[ConfigurationProperty("wcf", IsRequired = true)]
		public WcfElement Wcf
		{
			// Because the attribute marks this element as required, a section without a wcf child
			// element fails when the configuration is loaded, not when this getter runs.
			get { return (WcfElement)this["wcf"]; }
			set { this["wcf"] = value; }
		}

		/// <summary>
		/// Update Server
		/// </summary>
		[ConfigurationProperty("updateServer", IsRequired = false, DefaultValue = "127.0.0.1")]
		public string UpdateServer
		{
			get { return (string)this["updateServer"]; }
			set { this["updateServer"] = value; }
		}

		/// <summary>
		/// Update automatically on startup if the version is less than.
		/// </summary>
		[ConfigurationProperty("shouldHaveVersion", IsRequired = false)]
		public string ShouldHaveVersion
		{
			get { return (string)this["shouldHaveVersion"]; }
			set { this["shouldHaveVersion"] = value; }
		}

		/// <summary>
		/// SMSCommandObjectId
		/// </summary>
		[ConfigurationProperty("smsObjectId", IsRequired = false)]
		public SmsObjectIdElement SmsObjectId
		{
			get { return (SmsObjectIdElement)this["smsObjectId"]; }
			set { this["smsObjectId"] = value; }
		}

		/// <summary>
		/// Check time. Check occasionally the time of the day.
		/// If its the check time, perform available online updates.
		/// Default 03:00:00 (3 O'clock AM)
		/// </summary>
		[ConfigurationProperty("checkTime", IsRequired = false, DefaultValue = "03:00:00")]
		public TimeSpan CheckTime
		{
			// The configuration system converts the string default "03:00:00" into a TimeSpan of
			// three hours.
			get { return (TimeSpan)this["checkTime"]; }
			set { this["checkTime"] = value; }
		}

		/// <summary>
		/// Preserve Log. Delete if its older than this.
		/// Format Days.Hours:Minutes:Seconds
		/// "7.00:00:00" for preservation of 7 days.
		/// Default 7 Days.
		/// </summary>
		[ConfigurationProperty("preserveLog", IsRequired = false, DefaultValue = "7.00:00:00")]
		public TimeSpan PreserveLog
		{
			get { return (TimeSpan)this["preserveLog"]; }
			set { this["preserveLog"] = value; }
		}
		/// <summary>
		/// Preserve Dump. Delete if its older than this.
		/// Format Days.Hours:Minutes:Seconds
		/// "31.00:00:00" for preservation of 31 days.
		/// Default 31 Days.
		/// </summary>
		[ConfigurationProperty("preserveDump", IsRequired = false, DefaultValue = "31.00:00:00")]
		public TimeSpan PreserveDump
		{
			get { return (TimeSpan)this["preserveDump"]; }
			set { this["preserveDump"] = value; }
		}

		/// <summary>
		/// Preserve Backup.  Delete if its older than that.
		/// Do not backup at all if it is 0.
		/// Default is 7 Days.
		/// </summary>
		[ConfigurationProperty("preserveBackup", IsRequired = false, DefaultValue = Constants.PreserveBackupDefault)]
		public int PreserveBackup
		{
			// Negative values are clamped to 0, which the summary defines as no backup, so -3
			// reads as 0. If reading or casting the stored value throws, the getter returns 7
			// rather than the exception.
			get { try { var i = (int)this["preserveBackup"]; return i < 0 ? 0 : i; } catch (Exception) { return Constants.PreserveBackupDefault; } }
			set { this["preserveBackup"] = value; }
		}


		/// <summary>
		/// Dump File Extensions Enumeration.
		/// Used for getting dump filename. Default ".dmp"
		/// </summary>
		public List<string> DumpFileExtension
		{
			get
			{
				// Splits on commas, trims each piece and drops empty ones, so ".dmp, .mdmp,,"
				// yields [".dmp", ".mdmp"].
				return (DumpFileExtensions ?? string.Empty).Split(new char[] { ','}, StringSplitOptions.RemoveEmptyEntries).Select(s => s.Trim()).Where(final => !string.IsNullOrEmpty(final)).ToList();
			}
			set
			{
				// Joins the non-empty entries with commas, so ["a", "", "b"] becomes "a,b".
				// Entries are not trimmed here, and an input with no non-empty entries stores
				// null.
				string final = null;
				foreach (var element in (from list in value where !string.IsNullOrEmpty(list) select list))
				{
					if(final != null)
						final += ",";
					final += element;
				}
				DumpFileExtensions = final;
			}
		}
		/// <summary>
		/// Dump File Extensions. 
		/// Used for foldering matching dump for list later (for transmission) default ".dmp"
		/// </summary>
		[ConfigurationProperty("dumpFileExtensions", IsRequired = false, DefaultValue = ".dmp")]
		private string DumpFileExtensions
		{
			// This is the raw comma-separated attribute value behind DumpFileExtension. Callers
			// outside the class only see the list form.
			get { return (string)this["dumpFileExtensions"]; }
			set { this["dumpFileExtensions"] = value; }
		}

		/// <summary>
		/// Log File Extensions Enumeration.
		/// Used for getting log filename. Default ".log,.txt"
		/// </summary>
		public List<string> LogFileExtension
		{
			get
			{
				// This uses the same parsing as DumpFileExtension, so the default ".log,.txt"
				// yields [".log", ".txt"].
				return (LogFileExtensions ?? string.Empty).Split(new char[] {','}, StringSplitOptions.RemoveEmptyEntries).Select(s => s.Trim()).Where(final => !string.IsNullOrEmpty(final)).ToList();
			}
			set
			{
				// This is the same join as the DumpFileExtension setter: empty entries are
				// skipped, and an input with no usable entries stores null.
				string final = null;
				foreach (var element in (from list in value where !string.IsNullOrEmpty(list) select list))
				{
					if(final != null)
						final += ",";
					final += element;
				}
				LogFileExtensions = final;
			}
		}
		/// <summary>
		/// Log File Extensions.
		/// Used for foldering matching logs for list later (for transmission) default ".log,.txt"
		/// </summary>
		[ConfigurationProperty("logFileExtensions", IsRequired = false, DefaultValue = ".log,.txt")]
		private string LogFileExtensions
		{
			// This is the raw comma-separated attribute value behind LogFileExtension.
			get { return (string)this["logFileExtensions"]; }
			set { this["logFileExtensions"] = value; }
		}
		

		/// <summary>
		/// Info full path. Where is the path where we store our update informations?
		/// And detect if the current version is VALID to this place.
		/// Info File Path
		/// </summary>
		public string InfoPath
		{
			get
			{
				// The resolved support folder is stored in shared static state before
				// Constants.InfoDataFolder is read, so that read happens after the assignment.
				Constants.SupportFolder = SupportPath;

				// GetFullPath makes a relative folder absolute against the process's current
				// directory.
				return Path.GetFullPath(Constants.InfoDataFolder);
			}
		}

		/// <summary>
		/// Data full path. Where is the path where we store our update informations?
		/// And detect if the current version is VALID to this place.
		/// Info File Path
		/// </summary>
		public string DataPath
		{
			get
			{
				// DataPath performs the same write to Constants.SupportFolder as InfoPath, so
				// calling either property updates that shared value.
				Constants.SupportFolder = SupportPath;

				return Path.GetFullPath(Constants.DataFolder);
			}
		}

		/// <summary>
		/// Support Path. We must have a place to store logs data and dumps.
		/// This is used if this is not overrided by other means
		/// </summary>
		[ConfigurationProperty("supportPath", IsRequired = false, DefaultValue = "")]
		public string SupportPath
		{
			get
			{
				// The path resolves in two steps. An empty value takes the current
				// Constants.SupportFolder. Then any path whose root does not exist, such as
				// "X:\support" on a machine without an X: drive, is replaced by
				// Constants.DefaultSupportFolder.
				var fullPath = (string)this["supportPath"];
				//Check if the value is not found, use it

				if(string.IsNullOrEmpty(fullPath))
					fullPath = Constants.SupportFolder;

				// if the root does not exists use the default 
				if(!Directory.Exists(Path.GetPathRoot(fullPath)))
				{
					fullPath = Constants.DefaultSupportFolder;
				}
				return Path.GetFullPath(fullPath);
			}
			set { this["supportPath"] = value; }
		}

		/// <summary>
		/// SMS2 Common Database Path ( Embedded Database )
		/// 
		/// This property contain the path where 
		/// SMS2 Common database is (Embedded Database)
		/// </summary>
		[ConfigurationProperty("commonDatabasePath", IsRequired = false, DefaultValue= "")]
		public string CommonDatabasePath
		{
			get
			{
				// An empty value, or one whose root does not exist, falls back to DataPath, which
				// also updates Constants.SupportFolder.
				var fullPath = (string)this["commonDatabasePath"];

				//Check if the value is not found, use it
				if (string.IsNullOrEmpty(fullPath) || !Directory.Exists(Path.GetPathRoot(fullPath)))
					fullPath = DataPath;

				return Path.GetFullPath(fullPath);
			}

			set { this["commonDatabasePath"] = value; }
		}

		/// <summary>
		/// Update Agent SQL Scripts Path.
		/// 
		/// Path of update scripts for common database.
		/// </summary>
		[ConfigurationProperty("scriptsPath", IsRequired = false, DefaultValue = "")]
		public string ScriptsPath
		{
			get
			{
				var fullPath = (string)this["scriptsPath"];

				//Check if the value is not found, use it 
				
				if (string.IsNullOrEmpty(fullPath) || !Directory.Exists(Path.GetPathRoot(fullPath)))
				{
					// Only the fallback branch refreshes Constants.SupportFolder before reading
					// Constants.ScriptsFolder. A configured path with an existing root is returned
					// without touching shared state.
					Constants.SupportFolder = SupportPath;
					fullPath = Constants.ScriptsFolder;
				}
				return Path.GetFullPath(fullPath);
			}

			set { this["scriptsPath"] = value; }
		}
		#endregion

    }
}
