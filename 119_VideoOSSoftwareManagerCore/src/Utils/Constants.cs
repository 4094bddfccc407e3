using System.Security.Principal;

namespace VideoOS.SoftwareManager.Core.Utils
{
    public static class Constants
    {
        /// <summary>
        /// Name of the temp directory on the repository computer
        /// that can have smLogs written in
        /// </summary>
        public static readonly string REPOSITORY_TEMP_LOG_DIRECTORY = "SmLogs";

        /// <summary>
        /// The default time measured in milliseconds to wait for a process to start/exit
        /// </summary>
        public static int DEFAULT_PROCESS_WATCHER_TIMEOUT = 10000;

        /// <summary>
        /// A flag indicating whether the LogClient should log to the AuditLog 
        /// </summary>
        public static bool AUDITLOG_ENABLED = true;

        /// <summary>
        /// Which principal (user, group) to use when applying ACL's to folders/files
        /// </summary>
        /// <summary>
        /// Error codes of the WMI service tasks beyond those Win32_Service returns.
        /// </summary>
        public enum WMIError
        {
            NotFound = 200
        }

        public static WellKnownSidType DEFAULT_FILE_SECURITY_IDENTIFIER = WellKnownSidType.AuthenticatedUserSid;
    }
}
