/*
 * Maps each LogAction to the security namespace and permission name that
 * UserAuthenticationWrapper.CheckPermission passes to VerifyPermission. All five log actions share
 * one namespace, and each has its own permission string. For LogAction.None, or any value not
 * listed, both methods return null, and CheckPermission then skips the permission check entirely.
 * The two switches must list the same actions, because the check runs only when both lookups
 * return a non-empty string.
 */
namespace VideoOS.LogServer.Authentication
{
    /// <summary>
    ///     Handle security actions connected to the log server
    /// </summary>
    internal static class SecurityAction
    {
        private const string LogServerSecurityNamespace = "C201AE6F-6FF3-41D4-BCBF-0F9DB5049988";

        private const string ReadSystemLogs = "READ_SYSTEM_LOGS";
        private const string ReadAuditLogs = "READ_AUDIT_LOGS";
        private const string ReadRuleLogs = "READ_RULE_LOGS";
        private const string ReadLogSettings = "READ_LOG_CONFIG";
        private const string WriteLogSettings = "WRITE_LOG_CONFIG";

        /// <summary>
        ///     The security namespace for the log server
        /// </summary>
        /// <param name="action"></param>
        /// <returns></returns>
        public static string GetSecurityNamespace(LogAction action)
        {
            switch (action)
            {
                case LogAction.ReadSystemLogs:
                case LogAction.ReadAuditLogs:
                case LogAction.ReadRuleLogs:
                case LogAction.ReadLogSettings:
                case LogAction.WriteLogSettings:
                    return LogServerSecurityNamespace;
                // Null here makes CheckPermission skip VerifyPermission, so LogAction.None returns
                // the validated user with no permission check.
                default:
                    return null;
            }
        }

        /// <summary>
        ///     Gets the securityAction for the log server
        /// </summary>
        /// <param name="action"></param>
        /// <returns></returns>
        public static string GetSecurityAction(LogAction action)
        {
            // Picks the permission checked inside the shared namespace; for example, ReadAuditLogs
            // yields "READ_AUDIT_LOGS" and WriteLogSettings yields "WRITE_LOG_CONFIG".
            switch (action)
            {
                case LogAction.ReadSystemLogs:
                    {
                        return ReadSystemLogs;
                    }

                case LogAction.ReadAuditLogs:
                    {
                        return ReadAuditLogs;
                    }

                case LogAction.ReadRuleLogs:
                    {
                        return ReadRuleLogs;
                    }

                case LogAction.ReadLogSettings:
                    {
                        return ReadLogSettings;
                    }

                case LogAction.WriteLogSettings:
                    {
                        return WriteLogSettings;
                    }
                default:
                    return null;
            }
        }
    }
}
