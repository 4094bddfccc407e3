/*
 * Writes client-side audit entries to connected servers. InitializeAsync fetches each connected
 * server's audit log settings and derives a culture from them, storing both in dictionaries keyed
 * by server id. LogMessage and LogMessageAsync later read those dictionaries to decide whether a
 * server is audited and in which language the entry's text is rendered. An empty server id stands
 * for the master server. An entry is dropped when the client is offline, when the server is below
 * the minimum version, or when settings or culture are missing; otherwise its type, credentials
 * and description are filled in and it is sent through the server command controller.
 */
namespace VideoOS.RemoteClient.Application.Managers.AuditLog
{
    using Microsoft.Extensions.Logging;
    using resources;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Threading;
    using System.Threading.Tasks;
    using VideoOS.Common.Telemetry;
    using VideoOS.Management.VmoClient;
    using VideoOS.RemoteClient.Application.Common.Utils;
    using VideoOS.RemoteClient.Application.Managers.AuditLog.ServerLogBodies;
    using VideoOS.RemoteClient.Data.AuditLog;
    using VideoOS.Shared.ServerAPI;
    using VideoOS.Shared.ServerAPI.Interface;

    public class AuditLogServiceManager : IAuditLogServiceManager
    {
        /// <summary>
        /// A null value is stored for a server whose settings fetch returned null. A present key
        /// therefore does not mean settings exist, which is why HasAuditLogSettings and
        /// LogMessageAsync check for both.
        /// </summary>
        private Dictionary<Guid, AuditLogSettings> _serverAuditLogSettings = new Dictionary<Guid, AuditLogSettings>();
        /// <summary>
        /// SetAuditLogCulture falls back to en-US, so every server that went through
        /// InitializeAsync gets an entry here, even when its settings are null.
        /// </summary>
        private Dictionary<Guid, CultureInfo> _serverCultures = new Dictionary<Guid, CultureInfo>();
        private readonly string _logCategory = "Client";

        /// <summary>
        /// Together with the minor constant below, this gives the minimum server version 26.1 that
        /// IsCorporateVersionOrLater requires before any entry is written.
        /// </summary>
        private const int MinimumCorporateMajorVersion = 26;
        private const int MinimumCorporateMinorVersion = 1;

        public AuditLogServiceManager()
        {
        }

        /// <summary>
        /// Servers are queried one after another. An exception or cancellation stops the loop and
        /// leaves the remaining servers without entries. Calling the method again overwrites
        /// existing entries, because both setters assign through the indexer.
        /// </summary>
        public async Task InitializeAsync(CancellationToken cancellationToken)
        {
            foreach (Guid connectedServerId in Application.ControllerManager.ServerCommandController.ConnectedServerIds)
            {
                AuditLogSettings logSettings = await Application.ControllerManager.ServerCommandController.GetAuditLogSettingsAsync(connectedServerId, cancellationToken).ConfigureAwait(false);
                SetAuditLogSettings(logSettings, connectedServerId);
                SetAuditLogCulture(logSettings, connectedServerId);
            }
        }

        private void SetAuditLogSettings(AuditLogSettings logSettings, Guid serverId)
        {
            // This only logs; the null is still stored below, which marks the server as known but
            // not audited.
            if (logSettings == null)
            {
                Telemetry.ProcessLoggerFactoryInstance.CreateLogger(_logCategory).LogError("Audit log settings not available for: {ServerName}. Audit logs will not be done for this server.", Application.ControllerManager.ServerCommandController.GetServerName(serverId));
            }

            _serverAuditLogSettings[serverId] = logSettings;
        }

        private void SetAuditLogCulture(AuditLogSettings logSettings, Guid serverId)
        {
            // The culture falls back to en-US both when there are no settings and when the culture
            // name is blank or not recognised, so each initialized server gets a usable culture.
            if (logSettings == null || !TryGetCulture(logSettings.Culture, out CultureInfo culture))
            {
                culture = CultureInfo.GetCultureInfo("en-US");
                Telemetry.ProcessLoggerFactoryInstance.CreateLogger(_logCategory).LogError("Audit log culture not available for: {ServerName}", Application.ControllerManager.ServerCommandController.GetServerName(serverId));
            }

            _serverCultures[serverId] = culture;
        }

        public CultureInfo GetAuditLogCulture(Guid serverId)
        {
            // An empty id resolves to the master server, the same mapping LogMessageAsync applies
            // before its lookups.
            Guid serviceEveryTime = serverId;
            if (serverId == Guid.Empty)
            {
                serviceEveryTime = Application.ControllerManager.ServerCommandController.MasterServerInfo.Id; // In the single view it wont be fixed with new server id.
            }

            if (_serverCultures.TryGetValue(serviceEveryTime, out CultureInfo culture))
            {
                return culture;
            }

            // An unknown server is logged and then given en-US rather than causing an exception.
            Telemetry.ProcessLoggerFactoryInstance.CreateLogger(_logCategory).LogError("Trying to retrieve log culture for unknown server: {ServerName}", Application.ControllerManager.ServerCommandController.GetServerName(serverId));
            return CultureInfo.GetCultureInfo("en-US");
        }

        public bool HasAuditLogSettings(Guid serverId)
        {
            // Returns false both for a server that was never initialized and for one whose
            // settings fetch returned null. No empty-id mapping is done here.
            return _serverAuditLogSettings.TryGetValue(serverId, out AuditLogSettings logSettings) && logSettings != null;
        }

        /// <summary>
        /// Tries the cached GetCultureInfo first and CreateSpecificCulture second. It returns
        /// false, with culture null, for null, empty or whitespace names and for names that both
        /// calls reject.
        /// </summary>
        private static bool TryGetCulture(string? name, out CultureInfo culture)
        {
            culture = null;

            if (string.IsNullOrWhiteSpace(name))
            {
                return false;
            }

            try
            {
                culture = CultureInfo.GetCultureInfo(name);
                return true;
            }
            catch (CultureNotFoundException)
            {
                try
                {
                    culture = CultureInfo.CreateSpecificCulture(name);
                    return true;
                }
                catch (CultureNotFoundException)
                {
                    return false;
                }
            }
        }

        public string GetLocalizedString(string nameOfString, CultureInfo culture)
        {
            // ResourceManager.GetString returns null for a missing key. Null and empty both become
            // string.Empty, so callers never receive null.
            string localizedString = Strings.ResourceManager.GetString(nameOfString, culture);
            if (!string.IsNullOrEmpty(localizedString))
            {
                return localizedString;
            }

            return string.Empty;
        }

        /// <summary>
        /// Fire-and-forget wrapper: it returns at once and runs LogMessageAsync on the thread pool
        /// with no cancellation. Any exception, including one from GetDescription, is logged
        /// instead of reaching the caller. The offline check here avoids queuing work that would do
        /// nothing.
        /// </summary>
        public void LogMessage(AuditServerLogsBody auditLog)
        {
            if (Application.ControllerManager.ApplicationController.IsOffline)
            {
                return;
            }

            Task.Run(async () =>
            {
                try
                {
                    await LogMessageAsync(auditLog, CancellationToken.None).ConfigureAwait(false);
                }
                catch (Exception ex)
                {
                    Telemetry.ProcessLoggerFactoryInstance.CreateLogger(_logCategory).LogError(ex, "Error logging audit message: {ExceptionMessage}", ex.Message);
                }
            });
        }

        public async Task LogMessageAsync(AuditServerLogsBody auditLog, CancellationToken cancellationToken = default)
        {
            // The check is repeated because this method can also be awaited directly, without
            // going through LogMessage.
            if (Application.ControllerManager.ApplicationController.IsOffline)
            {
                return;
            }

            Guid serverId = auditLog.ServerId;
            // The empty id is mapped once here, so the version check, both dictionary lookups, the
            // credentials and the write all use the same master server id.
            if (serverId == Guid.Empty)
            {
                serverId = Application.ControllerManager.ServerCommandController.MasterServerInfo.Id;
            }

            if (!IsCorporateVersionOrLater(serverId, MinimumCorporateMajorVersion, MinimumCorporateMinorVersion))
            {
                return;
            }

            // A missing or null settings entry, or a missing culture, drops the entry without any
            // log.
            if (_serverAuditLogSettings.TryGetValue(serverId, out AuditLogSettings? auditLogSettings) && auditLogSettings != null &&
                _serverCultures.TryGetValue(serverId, out CultureInfo culture))
            {
                // LogType and UserCredentials are always overwritten, whatever the caller set on
                // the body.
                auditLog.LogType = Strings.ResourceManager.GetString("LogType_Audit", culture);
                // Passes the resolved server ID, so an empty ID maps to the master server.
                auditLog.UserCredentials = GetUserCredentials(culture, serverId);

                // A description supplied by the caller is kept. Otherwise it is built from
                // LogEntryId, which throws for any id GetDescription does not handle.
                if (string.IsNullOrEmpty(auditLog.Description))
                {
                    auditLog.Description = GetDescription(auditLog, culture);
                }

                // Resource type, audit type and access-granted are rendered in the server's audit
                // culture. The log level uses its own ToDisplayString, which takes no culture.
                await Application.ControllerManager.ServerCommandController.WriteAuditLogAsync(
                    serverId,
                    auditLog.LogLevel.ToDisplayString(),
                    auditLog.ResourceId,
                    auditLog.ResourceName,
                    auditLog.ResourceType.ToDisplayString(culture),
                    auditLog.ResourceLocation,
                    auditLog.UserCredentials,
                    auditLog.AuditType.ToDisplayString(culture),
                    auditLog.AccessGranted.ToDisplayString(culture),
                    auditLog.LogType,
                    auditLog.LogEntryId,
                    auditLog.Description,
                    cancellationToken).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Looks up the server's info in the system configuration and delegates the comparison to
        /// IsVersionOrLater with the given major and minor numbers.
        /// </summary>
        private static bool IsCorporateVersionOrLater(Guid serverId, int requiredMajor, int requiredMinor)
        {
            IServerInfo serverInfo = Application.ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetServerInfo(serverId);
            return serverInfo.IsVersionOrLater(requiredMajor, requiredMinor);
        }

        /// <summary>
        /// Only two LogEntryId values map to resource strings, which are formatted with the audit
        /// culture and no arguments. Any other id throws InvalidArgumentException naming
        /// LogEntryId.
        /// </summary>
        private string GetDescription(AuditServerLogsBody auditLog, CultureInfo culture) => auditLog.LogEntryId switch
        {
            "AuditPrivacyProtectionApplied" => string.Format(culture, GetLocalizedString("CameraPrivacyProtectionApplied", culture)),
            "AuditUserLoggedOut" => string.Format(culture, GetLocalizedString("UserLoggedOut", culture)),
            _ => throw new InvalidArgumentException(nameof(auditLog.LogEntryId))
        };

        /// <summary>
        /// Chooses the credentials text by login type. An external identity provider gives a
        /// "[BASIC]\" prefix plus the cached token user name, upper-cased in the audit culture. A
        /// basic user gives DomainAndUserName. Anyone else gives either a locally built domain and
        /// user or the server command controller's value. The method returns an empty string when
        /// no user name is set.
        /// </summary>
        private static string GetUserCredentials(CultureInfo culture, Guid serverId)
        {
            IClientCredentials clientCredentials = Application.ControllerManager.ApplicationController.SystemInformation.LoginSettings.Credentials;

            if (clientCredentials.AuthenticationType == RemoteClient.Common.Login.AuthenticationType.ExternalIDP)
            {
                //In Basic Authentication, aggregated server is trusted and user name is available in the identity token. Other linked servers do not have user name available in the identity token. So use names from identity token cache.
                string userName = "[BASIC]\\" + Application.ControllerManager.ServerCommandController.GetIdentityTokenCache(serverId)?.UserName;
                // If the token cache has no entry, the null-conditional yields null and
                // concatenation leaves only the prefix, so the result is "[BASIC]\".
                return userName.ToUpper(culture);
            }

            if (clientCredentials.IsBasicUser)
            {
                if (!String.IsNullOrEmpty(clientCredentials.UserName))
                {
                    return clientCredentials.DomainAndUserName;
                }
            }
            else
            {
                if (!String.IsNullOrEmpty(clientCredentials.UserName))
                {
                    if (String.IsNullOrEmpty(Application.ControllerManager.ServerCommandController.DomainAndUser))
                    {
                        string userName = "";
                        if (!String.IsNullOrEmpty(clientCredentials.Domain))
                        {
                            userName += clientCredentials.Domain + "\\";
                        }

                        userName += clientCredentials.UserName;
                        return userName;
                    }
                    else
                    {
                        //Get it from the server command
                        return Application.ControllerManager.ServerCommandController.VMODomainAndUser;
                    }
                }
            }

            //It should never reach this, if so return empty.
            return string.Empty;
        }
    }
}
