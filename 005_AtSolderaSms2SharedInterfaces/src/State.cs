/*
 * Steps and errors of a client update as reported in progress. Start and end markers cover phases
 * such as config loading, SFTP connect, binary download, backup, uninstall, PowerShell run,
 * restore, config update, app restart, stopping the data access service, database upgrade,
 * function execution and archive extraction. Error values sit beside them, along with values for
 * download and extraction progress.
 */
namespace At.Soldera.Sms2.Shared.Interfaces
{
    public enum State
    {
        /// <summary>
        /// ErrorUnknown is -1, so default(State), which is zero, is StartUpdate rather than an
        /// error.
        /// </summary>
        ErrorUnknown = -1,

        /// <summary>
        /// Every member after this one takes the next consecutive value counting from zero in
        /// declaration order, so inserting a member shifts the number of every later member. If
        /// values are stored or sent as integers, new members belong at the end.
        /// </summary>
        StartUpdate = 0,

        EndUpdate,

        StartLoadConfig,

        EndLoadConfig,

        StartSftpConnect,

        ErrorSftpOffline,

        EndSftpConnect,

        StartSftpConnectCheck,

        EndSftpConnectCheck,

        ErrorSftpConnect,

        StartBinaryUpdate,

        EndBinaryUpdate,

        RemovingOldDownloadedBinaries,

        DownloadingNewBinaries,

        ErrorCreateDownloadFolder,

        CreateDownloadFolder,

        StartWatchdogConnect,

        WatchdogUninstallAllServices,

        WatchdogStopAll,

        EndWatchdogConnect,

        StartRunningUninstallScriptOfOldBinaries,

        EndRunningUninstallScriptOfOldBinaries,

        StartCreatingBackupOfOldBinaries,

        RemovingOldBackupOfBinaries,

        ErrorRemovingOldBackupOfBinaries,

        StartRemoveReadOnlyOfFolder,

        EndRemoveReadOnlyOfFolder,

        CreatingBackupFolder,

        StartCopyContent,

        EndCopyContent,

        EndCreatingBackupOfOldBinaries,

        StartRemoveOldInstalledBinaries,

        EndRemoveOldInstalledBinaries,

        ErrorRemoveOldInstalledBinaries,

        StartRunPowershell,

        ErrorRunPowershell,

        EndRunPowershell,

        ErrorBinaryUpdate,

        StartRestoreOfOldApplication,

        EndRestoreOfOldApplication,

        StartRestoreOfOldApplicationOnlyInstaller,

        EndRestoreOfOldApplicationOnlyInstaller,

        ErrorRestoreOfOldApplication,

        StartConfigCheck,

        ErrorConfigCheck,

        EndConfigCheck,

        StartDeleteDirectory,

        EndDeleteDirectory,

        ErrorDeleteDirectory,

        StartConfigUpdate,

        StartCreatingBackupOfOldConfig,

        EndCreatingBackupOfOldConfig,

        StartDownloadOfNewConfig,

        EndDownloadOfNewConfig,

        ErrorConfigUpdate,

        StartRestoreOfOldConfig,

        EndRestoreOfOldConfig,

        EndConfigUpdate,

        StartAppRestartAll,

        EndAppRestartAll,

        StartAppRestartSingle,

        ErrorAppRestartSingle,

        EndAppRestartSingle,

        ErrorUpdate,

        /// <summary>
        /// From here on, the Begin prefix is used instead of Start for the same kind of marker.
        /// </summary>
        BeginStopDataAccessService,
        EndStopDataAccessService,
        ErrorStopDataAccessService,

        BeginUpgradeDatabase,
        ErrorUpgradeDatabase,
        EndUpgradeDatabase,

        BeginExecuteFunction,
        ErrorExecuteFunction,
        EndExecuteFunction,

        DownloadedNewBinaries,
        DownloadFileProgress,
        Customer,
        Site,

        FunctionNotExecuted,
        FunctionRetry,

        BeginExtractArchive,
        ErrorExtractArchive,
        EndExtractArchive,

        BeginExtractFiles,
        ErrorExtractFiles,
        EndExtractFiles,
        ErrorDownloadNewBinaries,
        WatchdogKillExternalServiceProcess,

        StartReplaceOfNewConfig,
        EndReplaceOfNewConfig,

        FileExtractionStarted,
        StoppingApp,
        StartingApp,
        DownloadFileProgressPercent,
        ArchiveExtractionPercent,
        ArchiveCheckPercent,
    }
}
