/*
 * Writes notice-level log lines for the stages of a process's lifecycle, each tagged with the
 * entry assembly's version. Start should run first, because it stores the process id that
 * StartComm, Ready and StopAndTerminate use when called without one. StopAndTerminate ends the
 * whole process after logging.
 */
using System;
using System.Reflection;
using At.Soldera.Sms2.Shared.Utils.Configuration;
using At.Soldera.Sms2.Shared.Utils.Extensions;
using log4net;

namespace At.Soldera.Sms2.Shared.Utils.Logging {
    public class ProcessStateLogging {
        private static readonly ILog Logger = log4net.LogManager.GetLogger(
            MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Set only by Start; it stays null until then, so an earlier call without an argument logs
        /// a null id.
        /// </summary>
        private static SmsObjectIdElement ownProcessId;

        public static void Start(SmsObjectIdElement processId) {
            Logger.NoticeFormat("Process {0} (Version {1}) starting now ...", (ownProcessId = processId),
                ReflectionExtensions.GetEntryAssembly(null).GetName().Version);
        }

        public static void StartComm(SmsObjectIdElement processId = null) {
            Logger.NoticeFormat("Process {0} (Version {1}) starting communication...",
                processId == null ? ownProcessId : processId,
                ReflectionExtensions.GetEntryAssembly(null).GetName().Version);
        }

        public static void Ready(SmsObjectIdElement processId = null) {
            Logger.NoticeFormat("Process {0} (Version {1}) is ready.",
                processId == null ? ownProcessId : processId,
                ReflectionExtensions.GetEntryAssembly(null).GetName().Version);
        }

        public static void StopAndTerminate(SmsObjectIdElement processId = null) {
            Logger.NoticeFormat("Process {0} (Version {1}) stopping now ...", processId == null ? ownProcessId : processId,
                ReflectionExtensions.GetEntryAssembly(null).GetName().Version);

            // Shuts log4net down before Exit so the stopping message is written out; Exit(0) then
            // ends the process with a success code.
            LogManager.Shutdown();
            Environment.Exit(0);
        }
    }
}
