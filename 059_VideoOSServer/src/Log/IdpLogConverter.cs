/*
 * Maps one identity provider event-log record onto a server audit or system log entry.
 * ConvertIdpLog first validates its arguments, parses the object id and derives a credentials
 * string. It then selects a factory call by the event name. Finally it stamps the entry with the
 * event's time in local and UTC form. GetCredentials, FormatUserName and FormatClientName build
 * the "[BASIC]\NAME", "DOMAIN\NAME", "[Client]\..." or "[System]" label that every entry receives.
 */
using System;
using System.Globalization;

using VideoOS.Common.Integration;
using VideoOS.IdentityServer.Common.Model.Responses;

namespace VideoOS.Server.Log
{
    internal sealed class IdpLogConverter : IIdpLogConverter
    {
        /// <summary>
        /// Log id used only for the claims-updated entry, which is built as a LogEntrySystem rather
        /// than through the audit factory.
        /// </summary>
        private const LogEntryId UserClaimsUpdatedLogId = (LogEntryId)24021;

        /// <summary>
        /// Throws ArgumentNullException for null arguments and ArgumentException for an event name
        /// not listed in the switch. Every listed name yields an entry.
        /// </summary>
        public LogEntry ConvertIdpLog(EventLogModel idpLog, string idpServerName)
        {
            if (idpLog is null)
            {
                throw new ArgumentNullException(nameof(idpLog));
            }

            if (idpServerName is null)
            {
                throw new ArgumentNullException(nameof(idpServerName));
            }

            // A missing or non-GUID ObjectId becomes Guid.Empty instead of failing, so entries
            // keyed by the parsed id still get built.
            if (!Guid.TryParse(idpLog.ObjectId, out var objectId))
            {
                objectId = Guid.Empty;
            }

            LogEntry logEntry = null;
            // Credentials are computed once, before the switch, and passed to every factory call
            // so that all entries carry the same actor label.
            var credentials = GetCredentials(idpLog);

            // Event names match case-sensitively. Most branches that use ObjectName upper-case it,
            // so those branches need ObjectName to be non-null.
            switch (idpLog.Event)
            {
                case "RegistrationSuccess":
                    logEntry = LogEntryAuditFactory.AuditIdentityProviderRegistrationSuccess(
                        idpServerName,
                        idpLog.ObjectId,
                        idpLog.ObjectName,
                        credentials,
                        idpLog.RemoteIpAddress);
                    break;
                case "RegistrationChanged":
                    logEntry = LogEntryAuditFactory.AuditIdentityProviderRegistrationChanged(
                        idpServerName,
                        idpLog.ObjectId,
                        idpLog.ObjectName,
                        credentials,
                        idpLog.RemoteIpAddress);
                    break;
                case "RegistrationDeleted":
                    logEntry = LogEntryAuditFactory.AuditIdentityProviderRegistrationDeleted(
                        idpServerName,
                        idpLog.ObjectId,
                        idpLog.ObjectName,
                        credentials,
                        idpLog.RemoteIpAddress);
                    break;
                case "UserNotAdministrator":
                    logEntry = LogEntryAuditFactory.AuditIdentityProviderAdministratorLoginFailed(
                        objectId,
                        idpServerName,
                        credentials,
                        idpLog.RemoteIpAddress);
                    break;
                case "UserChangePasswordSuccess":
                    logEntry = LogEntryAuditFactory.AuditBasicUserChangeOwnPassword(
                        objectId.ToString(),
                        idpLog.ObjectName.ToUpperInvariant(),
                        idpServerName,
                        credentials,
                        idpLog.RemoteIpAddress);
                    break;
                case "UserLoginSuccess":
                    ResourceType type = IsWindowsUserName(idpLog.UserName) ? ResourceType.WindowsUser : ResourceType.BasicUser;
                    logEntry = LogEntryAuditFactory.AuditUserLoggedIn(objectId, idpServerName, idpLog.UserName, type, credentials, idpLog.RemoteIpAddress);
                    break;
                case "UserLogoutSuccess":
                    logEntry = LogEntryAuditFactory.AuditUserLoggedOut(objectId, idpServerName, idpLog.UserName, credentials, idpLog.RemoteIpAddress);
                    break;
                case "UserLoginFailedNeedToChangePassword":
                    // This branch passes the raw UserName rather than the upper-cased ObjectName
                    // used by the neighbouring login-failure branches.
                    logEntry = LogEntryAuditFactory.AuditUserLoginFailedPasswordChange(objectId.ToString(),
                        idpLog.UserName,
                        idpServerName,
                        credentials,
                        idpLog.RemoteIpAddress);
                    break;
                case "UserLockedOut":
                    logEntry = LogEntryAuditFactory.AuditBasicUserSystemLockedOut(
                        objectId.ToString(),
                        idpLog.ObjectName.ToUpperInvariant(),
                        idpServerName,
                        credentials,
                        idpLog.RemoteIpAddress);
                    break;
                case "UserLockedOutCleared":
                    logEntry = LogEntryAuditFactory.AuditBasicUserLockedOutCleared(
                        objectId.ToString(),
                        idpLog.ObjectName.ToUpperInvariant(),
                        idpServerName,
                        credentials,
                        idpLog.RemoteIpAddress);
                    break;
                case "UserNeedPasswordChange":
                    // Here and in the next branch the remote address is passed through ToString
                    // before the factory call.
                    logEntry =
                        LogEntryAuditFactory.AuditBasicUserForcePasswordChangeIdentityProvider(
                            objectId.ToString(),
                            idpLog.ObjectName.ToUpperInvariant(),
                            idpServerName,
                            credentials,
                            idpLog.RemoteIpAddress.ToString());
                    break;
                case "UserNeedPasswordChangeCleared":
                    logEntry =
                        LogEntryAuditFactory.AuditBasicUserForcePasswordChangeCleared(
                            objectId.ToString(),
                            idpLog.ObjectName.ToUpperInvariant(),
                            idpServerName,
                            credentials,
                            idpLog.RemoteIpAddress.ToString());
                    break;
                case "UserLoginFailed":
                    logEntry = LogEntryAuditFactory.AuditUserLoginFailed(
                        objectId.ToString(),
                        idpLog.ObjectName.ToUpperInvariant(),
                        idpServerName,
                        credentials,
                        idpLog.RemoteIpAddress);
                    break;
                case "UserLoginFailedUserNotActive":
                    logEntry = LogEntryAuditFactory.AuditUserLoginFailedLockedOutByAdmin(
                        objectId.ToString(),
                        idpLog.ObjectName.ToUpperInvariant(),
                        idpServerName,
                        credentials,
                        idpLog.RemoteIpAddress);
                    break;
                case "UserLoginFailedUnknownUser":
                    logEntry = LogEntryAuditFactory.AuditUserLoginFailedUnknownUser(
                        objectId.ToString(),
                        idpLog.ObjectName.ToUpperInvariant(),
                        idpServerName,
                        credentials,
                        idpLog.RemoteIpAddress);
                    break;
                case "UserDescriptionChanged":
                    logEntry = LogEntryAuditFactory.AuditBasicUserDescriptionChanged(
                        objectId.ToString(),
                        idpLog.ObjectName.ToUpperInvariant(),
                        idpServerName,
                        credentials,
                        idpLog.RemoteIpAddress);
                    break;
                case "UserClaimsUpdated":
                    // Built directly with SourceType.System and without credentials or remote
                    // address, unlike the audit-factory branches.
                    logEntry = new LogEntrySystem(
                        UserClaimsUpdatedLogId,
                        objectId,
                        SourceType.System,
                        idpServerName,
                        idpLog.ObjectName.ToUpperInvariant());
                    // The log level is filled from the definition for this log id when the entry
                    // leaves it undefined, so the entry still gets a concrete level.
                    if (logEntry.LogLevel == LogLevel.Undefined)
                    {
                        logEntry.LogLevel = LogManagerBase.GetLogEntryDefinition((LogEntryId)logEntry.LogId).LogLevel;
                    }

                    break;
                case "UserCreated":
                    logEntry =
                        LogEntryAuditFactory.AuditBasicUserCreatedIdentityProvider(
                            objectId.ToString(),
                            idpLog.ObjectName.ToUpperInvariant(),
                            idpServerName,
                            credentials,
                            idpLog.RemoteIpAddress);
                    // The same level fallback is applied to the created-user entry.
                    if (logEntry.LogLevel == LogLevel.Undefined)
                    {
                        logEntry.LogLevel = LogManagerBase.GetLogEntryDefinition((LogEntryId)logEntry.LogId).LogLevel;
                    }

                    break;
                case "UserDeleted":
                    logEntry = LogEntryAuditFactory.AuditBasicUserDeletedIdentityProvider(
                        objectId.ToString(),
                        idpLog.ObjectName.ToUpperInvariant(),
                        idpServerName,
                        credentials,
                        idpLog.RemoteIpAddress);
                    break;
                case "UserEnabled":
                    logEntry = LogEntryAuditFactory.AuditBasicUserEnabledIdentityProvider(
                        objectId.ToString(),
                        idpLog.ObjectName.ToUpperInvariant(),
                        idpServerName,
                        credentials,
                        idpLog.RemoteIpAddress);
                    break;
                case "UserDisabled":
                    logEntry = LogEntryAuditFactory.AuditBasicUserDisabled(
                        objectId.ToString(),
                        idpLog.ObjectName.ToUpperInvariant(),
                        idpServerName,
                        credentials,
                        idpLog.RemoteIpAddress);
                    break;
                case "ApiResourceCreated":
                    logEntry = LogEntryAuditFactory.AuditApiResourceCreated(
                        objectId.ToString(),
                        idpLog.ObjectName.ToUpperInvariant(),
                        idpServerName,
                        credentials,
                        idpLog.RemoteIpAddress);
                    break;
                case "ApiResourceDeleted":
                    logEntry = LogEntryAuditFactory.AuditApiResourceDeleted(
                        objectId.ToString(),
                        idpLog.ObjectName.ToUpperInvariant(),
                        idpServerName,
                        credentials,
                        idpLog.RemoteIpAddress);
                    break;
                case "ApiResourceUpdated":
                    logEntry = LogEntryAuditFactory.AuditApiResourceUpdated(
                        objectId.ToString(),
                        idpLog.ObjectName.ToUpperInvariant(),
                        idpServerName,
                        credentials,
                        idpLog.RemoteIpAddress);
                    break;
                case "ApiScopeCreated":
                    logEntry = LogEntryAuditFactory.AuditApiScopeCreated(
                        objectId.ToString(),
                        idpLog.ObjectName.ToUpperInvariant(),
                        idpServerName,
                        credentials,
                        idpLog.RemoteIpAddress);
                    break;
                case "ApiScopeDeleted":
                    logEntry = LogEntryAuditFactory.AuditApiScopeDeleted(
                        objectId.ToString(),
                        idpLog.ObjectName.ToUpperInvariant(),
                        idpServerName,
                        credentials,
                        idpLog.RemoteIpAddress);
                    break;
                case "ApiScopeUpdated":
                    logEntry = LogEntryAuditFactory.AuditApiScopeUpdated(
                        objectId.ToString(),
                        idpLog.ObjectName.ToUpperInvariant(),
                        idpServerName,
                        credentials,
                        idpLog.RemoteIpAddress);
                    break;
                case "BootstrapTokenCreated":
                    logEntry = LogEntryAuditFactory.AuditBootstrapTokenCreated(
                        objectId.ToString(),
                        idpLog.ObjectName.ToUpperInvariant(),
                        idpServerName,
                        credentials,
                        idpLog.RemoteIpAddress);
                    break;
                case "BootstrapTokenDeleted":
                    logEntry = LogEntryAuditFactory.AuditBootstrapTokenDeleted(
                        objectId.ToString(),
                        idpLog.ObjectName.ToUpperInvariant(),
                        idpServerName,
                        credentials,
                        idpLog.RemoteIpAddress);
                    break;
                case "BootstrapTokenUpdated":
                    // A token update is recorded with the token-consumed audit call.
                    logEntry = LogEntryAuditFactory.AuditBootstrapTokenConsumed(
                        objectId.ToString(),
                        idpLog.ObjectName.ToUpperInvariant(),
                        idpServerName,
                        credentials,
                        idpLog.RemoteIpAddress);
                    break;
                case "BootstrapTokenMissing":
                    // The bootstrap-token failure entries take no object name, only the parsed id.
                    logEntry = LogEntryAuditFactory.AuditBootstrapTokenMissing(
                        objectId.ToString(),
                        idpServerName,
                        credentials,
                        idpLog.RemoteIpAddress);
                    break;
                case "BootstrapTokenMalformed":
                    logEntry = LogEntryAuditFactory.AuditBootstrapTokenMalformed(
                        objectId.ToString(),
                        idpServerName,
                        credentials,
                        idpLog.RemoteIpAddress);
                    break;
                case "BootstrapTokenInvalidOrExpiredOrUsed":
                    logEntry = LogEntryAuditFactory.AuditBootstrapTokenInvalidOrExpiredOrUsed(
                        objectId.ToString(),
                        idpServerName,
                        credentials,
                        idpLog.RemoteIpAddress);
                    break;
                default:
                    // Unlisted event names stop conversion with an exception rather than returning
                    // null.
                    throw new ArgumentException("Unknown idp event type.", nameof(idpLog));
            }

            // The timestamp is applied only when an entry was produced.
            if (logEntry != null)
            {
                // Local time is derived from the event's own offset, and UTC is derived from that
                // local value. For example, 12:00 +00:00 on a server at UTC+2 gives local 14:00
                // and UTC 12:00.
                logEntry.TimeStampLocal = idpLog.TimeStamp.LocalDateTime;
                logEntry.TimeStampUtc = logEntry.TimeStampLocal.ToUniversalTime();
            }

            return logEntry;
        }

        /// <summary>
        /// Precedence is user name first, then client id, then "[System]". Blank-but-present names
        /// are trimmed but not treated as empty, because only null or "" skips a branch.
        /// </summary>
        private static string GetCredentials(EventLogModel idpLog)
        {
            if (!string.IsNullOrEmpty(idpLog.UserName))
            {
                return FormatUserName(idpLog.UserName.Trim());
            }

            if (!string.IsNullOrEmpty(idpLog.ClientId))
            {
                return FormatClientName(idpLog.ClientId.Trim(), idpLog.ClientName?.Trim());
            }

            return "[System]";
        }

        /// <summary>
        /// True when the value splits into more than one part on a backslash; null gives false
        /// because the lifted comparison with null is false.
        /// </summary>
        private static bool IsWindowsUserName(string value) => value?.Split('\\').Length > 1;

        private static string FormatUserName(string value)
        {
            var split = value?.Split('\\');
            if (split?.Length > 1)
            {
                return value?.ToUpperInvariant();
            }

            return string.Format(CultureInfo.InvariantCulture, "{0}\\{1}", "[BASIC]", value?.ToUpperInvariant());
        }

        /// <summary>
        /// For client id "abc" and name "Portal", the result is "[Client]\Portal@abc"; without a
        /// name, it is "[Client]\abc". Case is kept as given here.
        /// </summary>
        private static string FormatClientName(string clientId, string clientName)
        {
            if (string.IsNullOrEmpty(clientName))
            {
                return string.Format(CultureInfo.InvariantCulture, "{0}\\{1}", "[Client]", clientId);
            }

            return string.Format(CultureInfo.InvariantCulture, "{0}\\{1}@{2}", "[Client]", clientName, clientId);
        }
    }
}
