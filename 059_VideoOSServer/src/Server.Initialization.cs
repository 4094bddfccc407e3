/*
 * Brings the server service up through a fixed series of stages: database, master encryption key,
 * identity-provider token caches, logging, plugin configuration, licensing, rule engine, command
 * processor, web service, recorder communication and task manager, then timers, scheduled
 * maintenance and background services. Each stage reports progress through OnStatusMessage. On
 * failure a stage records its own log entry id, and then it either rethrows to abort startup or
 * logs and continues. Later stages depend on state set by earlier ones: Data and
 * SqlConnectionManager feed the key and license steps, the token caches feed the event and IdP
 * clients, and AuditAndSystemLogger is assigned only in the logging stage. IsInitialized becomes
 * true only when the whole sequence finishes, so an early return on _closing or a cancelled
 * recorder start leaves it false.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Tracing;
using System.Globalization;
using System.IdentityModel.Tokens.Jwt;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Sockets;
using System.Reflection;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http;
using System.Xml.Linq;
using VideoOS.Common.Crypto;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Configuration;
using static VideoOS.Common.Integration.Data;
using VideoOS.Common.Integration.Logging;
using VideoOS.Common.Integration.Monitoring;
using VideoOS.Common.Interfaces.Licensing;
using VideoOS.Common.Interfaces.Scheduler;
using VideoOS.Common.ServerLog.Config;
using VideoOS.Common.Telemetry;
using VideoOS.IdentityServer.Common;
using VideoOS.IdentityServer.Common.Abstractions;
using VideoOS.IdentityServer.Common.Handlers;
using VideoOS.Licensing;
using VideoOS.Management.VmoClient;
using VideoOS.Platform;
using VideoOS.Rules.Adapters;
using VideoOS.Rules.Interfaces;
using VideoOS.Server.CommandHandler;
using VideoOS.Server.Configuration;
using VideoOS.Server.DataComponents;
using VideoOS.Server.DataComponents.ConfigurationObjects;
using VideoOS.Server.DataObjects;
using VideoOS.Server.Log;
using VideoOS.Server.Licensing;
using VideoOS.Server.DRARIVEL;
using VideoOS.Server.DRARIVEL.Configuration;
using VideoOS.Server.Notification;
using VideoOS.Server.PluginSupport;
using VideoOS.Server.RecorderCommunication;
using VideoOS.Server.SysDiagnostic;
using VideoOS.Server.Tasks;
using VideoOS.Server.Util;
using VideoOS.Server.Watchdog;
using VideoOS.Server.Services;
using VideoOS.Server.Remoting.SyncServer;
using VideoOS.Server.Session;
using VideoOS.Server.DatabaseMaintenance;
using VideoOS.Server.RestBackgroundService;
using VideoOS.Server.MaintenanceUtils;
using VideoOS.Server.Configuration.Infrastructure;
using ILogger = Microsoft.Extensions.Logging.ILogger;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using Resources = VideoOS.Server.Properties.Resources;
using LogDefinitions = VideoOS.Common.Integration.Properties.LogDefinitions;
using VideoOS.Common.Rest;
using VideoOS.Report.WebServiceReport;
using VideoOS.Vms.Types;
using VideoOS.Vms.Utilities;
using VideoOS.Vms.Utilities.Interfaces;
using VideoOS.Common.ServerLog;
using VideoOS.Server.Hardware.SnmpTrapReceiverBridge;
using VideoOS.Server.Configuration.RestApi;
using VideoOS.Server.Tasks.Scheduler;
using Microsoft.Extensions.DependencyInjection;
using VideoOS.Server.Metadata;
using VideoOS.Server.Remoting;
using VideoOS.Server.AcceleratedVideoPlayback;
using VideoOS.Server.SmartClient.CacheHandler;
using System.Net.Security;
using VideoOS.Server.DatabaseAbstraction;
using VideoOS.Utilities;
using VideoOS.Utilities.Database;
using VideoOS.Utilities.Database.SqlServer;
using VideoOS.WebService.Common.Properties;
using VideoOS.Server.SQMGathering;
using VideoOS.Server.DRARIVEL.Messages;
using VideoOS.Server.DRARIVEL.Communication;
using VideoOS.Server.RestBackgroundService.TokenRefresh;
using VideoOS.Server.Configuration.UpdateDependent.DataCommunication;
using VideoOS.Server.ConfigurationAPI.Configuration.SecurityManagement;
using LogLevel = Microsoft.Extensions.Logging.LogLevel;

namespace VideoOS.Server
{
    internal sealed partial class Server : IServerServiceSupport, IServer, VideoOS.Rules.Interfaces.IRuleActionDataProvider, ISecretServerRuleActionDataProvider, VideoOS.Common.Integration.IDiscoveryEngine, IServerCommandAPI, IServerEnterpriseServerConnector, IServerManagement
    {
        /// <summary>
        /// Runs every startup stage synchronously on the calling thread, blocking on each async
        /// Start through GetAwaiter().GetResult(). The call therefore returns only after startup
        /// has finished or stopped early because _closing was set; otherwise it throws.
        /// </summary>
        public void Initialize()
        {
            // Both flags are reset first so a repeated call starts from a known state, and
            // IsInitialized stays false until the very end of this method.
            _closing = false;
            IsInitialized = false;
            // The field is swapped before the old source is disposed, so code reading _shutdownCts
            // after the swap gets a new, uncancelled source instead of one cancelled earlier.
            var oldCts = _shutdownCts;
            _shutdownCts = new CancellationTokenSource();
            oldCts.Dispose();

            logger.LogInformation("Server initializing...");

            // This first step only posts a status message. If even that fails, the failure is
            // reported and rethrown before the outer guard below is entered, so no ServerFailed
            // entry is written for it.
            try
            {
                //Try writing to Eventlog
                OnStatusMessage(Resources.StatusStartApplyConfiguration);
            }
            catch (OutOfMemoryException)
            { throw; }
            catch (Exception newException1)
            {
                //System log that we can not write to the eventlog (even though we can not as it failed...)
                OnStatusMessage(LogEntryId.EventLogFailedToApplyConfiguration, new[] { newException1.Message });
                // The failure goes to both OnStatusMessage and the event log, a pairing that every
                // stage below repeats.
                ServerLogManager.AddEventLogEntry(LogEntryId.EventLogFailedToApplyConfiguration, EventLogEntryType.Error, newException1.Message);
                throw;
            }
            // Outer guard: any exception a stage below rethrows ends in the ServerFailed catch at
            // the bottom, which logs it again and rethrows it to the caller. OutOfMemoryException
            // is rethrown untouched ahead of the general catch here and in most stages.
            try
            {
                // Database stage: WaitForSQLServer runs before Data.Initialize, and the token
                // handler is built only once data access is ready. Any failure in this stage is
                // fatal.
                try
                {
                    OnStatusMessage(Resources.StatusStartDatabase);
                    WaitForSQLServer();

                    Data.Initialize();
                    

                    // The TokenHandler created here is refreshed near the end of startup through
                    // UpdateSecurityToken.
                    TokenHandler = new ServerTokenHandler();
                }
                catch (OutOfMemoryException)
                { throw; }
                catch (Exception newException1)
                {
                    OnStatusMessage(LogEntryId.InitializeDatabaseFailed, new[] { newException1.Message });
                    //SQL failure 
                    ServerLogManager.AddEventLogEntry(LogEntryId.InitializeDatabaseFailed, EventLogEntryType.Error,
                                                      newException1.Message);
                    throw;
                }

                // The master key is loaded through SqlConnectionManager, so this step must follow
                // the database stage. The raw key bytes reach CorporateEncryptionSymmetric as a
                // Base64 string.
                try
                {
                    byte[] key = new KeyManager(SqlConnectionManager, Logger).LoadMasterKey();
                    CorporateEncryptionSymmetric = new CorporateEncryptionSymmetric(Convert.ToBase64String(key));
                    Logger.LogInformation("Master key has been loaded...");
                }
                catch (Exception newException1)
                {
                    // A failure to load the key is fatal, and startup aborts before any token
                    // cache or logger is created.
                    OnStatusMessage(LogEntryId.InitializeMasterEncryptionKeyFailed, new[] {newException1.Message});
                    //Master key for encryption failed
                    ServerLogManager.AddEventLogEntry(LogEntryId.InitializeMasterEncryptionKeyFailed,
                        EventLogEntryType.Error, newException1.Message);
                    throw;
                }

                // Communication-client stage: reads the client secret and builds six token caches.
                // All six share one authorization server URI, client registration id and
                // client_credentials grant, and differ only in the string passed after the
                // settings (recorder, managementserver, idp_management, idp_log_event, failover,
                // serverlogs).
                try
                {
                    OnStatusMessage(Resources.StatusInitializeCommunicationClients);
                    var secretHandler = _serviceContainer.GetRequiredService<ISecretHandler>();
                    try
                    {
                        // Makes sure the secret is held in its user-encrypted form. If only
                        // removing the secret file fails, a warning is logged and the secret is
                        // still read below.
                        secretHandler.EnsureUserEncryptedSecret();
                    }
                    catch (RemoveFileSecretException)
                    {
                        // Failed to remove secret file.
                        logger.LogWarning($"Unable to remove secret file");

                    }

                    var authorizationServerUri = ServerEnvironment.ServerConfig.WebApiConfig.AuthorizationServerUri;
                    // The secret is read once, and the same string is handed to every token cache
                    // created in this stage.
                    var encryptedSecret = new string(secretHandler.ReadSecret());
                    ServerTokenCache = new TokenCache(new IdentityServerTokenHandler(new IdentityServerClientSettings(authorizationServerUri, ServerEnvironment.ServerConfig.ClientRegistrationId.ToString(), "client_credentials"), "recorder", encryptedSecret));
                    ManagementServerTokenCache = new TokenCache(new IdentityServerTokenHandler(new IdentityServerClientSettings(authorizationServerUri, ServerEnvironment.ServerConfig.ClientRegistrationId.ToString(), "client_credentials"), "managementserver", encryptedSecret));
                    // HomeSiteId is taken from the home site record, queried through the data
                    // component factory from the service container.
                    HomeSiteId = DataComponents.ConfigurationObjects.Site.QueryHomeSite(_serviceContainer.GetRequiredService<IDataComponentFactory>()).Id;
                    // The event communication manager authenticates with
                    // ManagementServerTokenCache. EventCollector is built over that manager and
                    // the rule engine and is started here, ahead of the Start calls on the token
                    // caches below.
                    DRARIVELMessageManager = new EventServerCommunicationManager(Logger, ManagementServerTokenCache);
                    EventCollector = new EventCollector(DRARIVELMessageManager, _ruleEngine, logger);
                    this.EventCollector.Start();
                    IdpManagementTokenCache = new TokenCache(new IdentityServerTokenHandler(new IdentityServerClientSettings(authorizationServerUri, ServerEnvironment.ServerConfig.ClientRegistrationId.ToString(), "client_credentials"), "idp_management", encryptedSecret));
                    IdpEventLogTokenCache = new TokenCache(new IdentityServerTokenHandler(new IdentityServerClientSettings(authorizationServerUri, ServerEnvironment.ServerConfig.ClientRegistrationId.ToString(), "client_credentials"), "idp_log_event", encryptedSecret));
                    FailoverServerTokenCache = new TokenCache(new IdentityServerTokenHandler(new IdentityServerClientSettings(authorizationServerUri, ServerEnvironment.ServerConfig.ClientRegistrationId.ToString(), "client_credentials"), "failover", encryptedSecret));
                    ServerLogsTokenCache = new TokenCache(new IdentityServerTokenHandler(new IdentityServerClientSettings(authorizationServerUri, ServerEnvironment.ServerConfig.ClientRegistrationId.ToString(), "client_credentials"), "serverlogs", encryptedSecret));

                    // Each cache is started synchronously in turn; the first one that throws
                    // aborts the stage, and the caches after it are not started.
                    ServerTokenCache.Start().ConfigureAwait(false).GetAwaiter().GetResult();
                    ManagementServerTokenCache.Start().ConfigureAwait(false).GetAwaiter().GetResult();
                    IdpManagementTokenCache.Start().ConfigureAwait(false).GetAwaiter().GetResult();
                    IdpEventLogTokenCache.Start().ConfigureAwait(false).GetAwaiter().GetResult();
                    FailoverServerTokenCache.Start().ConfigureAwait(false).GetAwaiter().GetResult();
                    ServerLogsTokenCache.Start().ConfigureAwait(false).GetAwaiter().GetResult();
                    // IdpAdminClient reuses the idp_management cache, so it must be built after
                    // that cache exists.
                    IdpAdminClient = new IdpAdminClient(IdpManagementTokenCache, authorizationServerUri);
                }
                catch (OutOfMemoryException) { throw; }
                catch (Exception ex)
                {
                    // Failures in this stage are reported with resource text instead of a
                    // LogEntryId, and they are fatal.
                    OnStatusMessage(Resources.StatusInitializeCommunicationClientsFailed, new object[] { ex.Message });
                    ServerLogManager.AddEventLogEntry(Resources.StatusInitializeCommunicationClientsFailed, EventLogEntryType.Error, ex.Message);
                    throw;
                }
                
                WaitForIdp();
                
                // If _closing became true by the time WaitForIdp returns, Initialize returns
                // without starting anything further, and IsInitialized stays false.
                if (_closing)
                    return;
                
                // Logging stage: builds the telemetry logger factory and the localized audit and
                // system logger, then points ServerLogManager at them. Stages after this one also
                // write to AuditAndSystemLogger, using ?. so the call is skipped while it is null.
                try
                {
                    OnStatusMessage(Resources.StatusStartLogManager);

                    var telemetrySettingsFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), OemResources.Instance.App.CompanyName, "TelemetrySettings");
                    var loggerFactory = Telemetry.GetILoggerFactory("Server", string.Empty, logger, Path.Combine(telemetrySettingsFolder, "TelemetrySettings.json"), "ServerService");
                    VideoOS.Common.ServerLog.Config.ServerLogSettings settings =
                        VideoOS.Common.ServerLog.Config.SettingsHandler.ReadSettingsFile(Path.Combine(
                            telemetrySettingsFolder, "ServerLogSettings.json"));
                    LocalizedLoggerFactory = LocalizedLoggerFactoryProvider.GetLocalizedLoggerFactory(loggerFactory, settings);
                    AuditAndSystemLogger = LocalizedLoggerFactory.CreateLocalizedLogger("Server");
                    // LogClientInternal is enabled only when the lowest enabled level reported for
                    // the audit and system logger equals LogLevel.None; any other level turns it
                    // off.
                    VideoOS.Log.LogClientInternal.Enabled =
                        AuditAndSystemLogger.BaseLogger.LowestEnabledLogLevel() == LogLevel.None;

                    // ServerLogManager gets the log receiver from the service container, the
                    // configured log list and the new logger. It then reads system settings
                    // through a ConfigurationManager that is disposed right after.
                    ServerLogManager.Initialize(_serviceContainer.GetRequiredService<ILogReceiver>(), ServerConfig.Instance.LogConfiguration.Logs, AuditAndSystemLogger);
                    using (var c = new Common.Integration.Configuration.ConfigurationManager(new ConfigurationDataSetLoader(Data)))
                    {
                        ServerLogManager.Instance.UpdateSystemSettings(c);
                    }

                }
                catch (OutOfMemoryException) { throw; }
                catch (Exception newException1)
                {
                    // A failure of the logging stage is fatal.
                    OnStatusMessage(LogEntryId.InitializeLogManagerFailed, new[] { newException1.Message });
                    ServerLogManager.AddEventLogEntry(LogEntryId.InitializeLogManagerFailed, EventLogEntryType.Error,
                                                      newException1.Message);
                    throw;
                }

                try
                {
                    // Plugin configuration is not fatal: a failure is reported and written to the
                    // system log, and startup continues without rethrowing.
                    OnStatusMessage(Resources.StatusStartExternalPluginConfig);
                    ExternalPluginConfig.Initialize(this);

                }
                catch (OutOfMemoryException) { throw; }
                catch (Exception newException1)
                {
                    OnStatusMessage(LogEntryId.LoadExternalPluginConfigurationFailed, new[]
                                                                                                  {newException1.Message});
                    AuditAndSystemLogger?.SystemLog(LogLevel.Error, LogEntryId.LoadExternalPluginConfigurationFailed, Guid.Empty, Environment.MachineName, SourceType.Server, () => LogDefinitions.LoadExternalPluginConfigurationFailed, newException1.Message);
                }

                // Copies the site-specific encryption key from system settings into the static
                // Keys holder. This step sits outside any stage guard, so an exception here falls
                // through to the outer ServerFailed catch.
                using (Common.Integration.Configuration.ConfigurationManager c = new Common.Integration.Configuration.ConfigurationManager(new ConfigurationDataSetLoader(Instance.Data)))
                {
                    VideoOS.Common.Crypto.Keys.SiteSpecificPrivatePublicKey =
                        c.SystemSettings[VideoOS.Vms.Utilities.SystemSettings.SettingList.SiteSpecificEncKey.ToString()].Value;
                }

                // License manager initialization runs under a lock on LicenseManager itself, so
                // other code locking the same object waits until it is done. A LicenseException is
                // reported with its error number formatted into the InvalidTemporaryLicenseFile
                // text and is fatal. Other exceptions have no catch here and go straight to the
                // outer guard.
                try
                {
                    OnStatusMessage(Resources.StatusStartLicenseManager);
                    lock (LicenseManager)
                    {
                        LicenseManager.Initialize();
                    }

                }
                catch (LicenseException lex)
                {
                    OnStatusMessage(
                        LogEntryId.LicenseInitializeFailed,
                        new[] { string.Format(CultureInfo.InvariantCulture, Resources.InvalidTemporaryLicenseFile, lex.ErrorNumber.ToString(CultureInfo.InvariantCulture)) });

                    // The same formatted message is built again for the event log and the system
                    // log.
                    var message = string.Format(CultureInfo.InvariantCulture, Resources.InvalidTemporaryLicenseFile, lex.ErrorNumber.ToString(CultureInfo.InvariantCulture));
                    ServerLogManager.AddEventLogEntry(LogEntryId.LicenseInitializeFailed, EventLogEntryType.Error, message);
                    AuditAndSystemLogger?.SystemLog(LogLevel.Error, LogEntryId.LicenseInitializeFailed, Guid.Empty, Environment.MachineName, SourceType.Server, () => LogDefinitions.LicenseInitializeFailed, message);
                    throw;
                }

                // licenseVerified becomes true only when a license is applied from a file, either
                // from the common data folder or from beside the executable. A license read from
                // the database leaves it false. The value is passed on to
                // WaitForVMOServerConnection.
                string licensePath;
                bool licenseVerified = false;
                try
                {
                    // A file found here in the common application data folder takes priority over
                    // the license stored in the database.
                    if (FindFirstFile(
                        OemResources.Instance.Server.CommonApplicationDataFolder,
                        "lic", out licensePath))
                    {
                        logger.LogInformation(
                            "New license file found. {LicensePath}", 
                            licensePath);
                        // The file is deleted in the finally block whether applying it succeeded
                        // or not. A failed apply is logged as a warning and rethrown to the
                        // catches at the end of this license block, which report it as a warning
                        // and let startup continue.
                        try
                        {
                            // Apply and persist the license
                            try
                            {
                                ApplyAndPersistLicenseFromFile(licensePath);
                                licenseVerified = true;
                            }
                            catch (Exception e)
                            {
                                logger.LogWarning(
                                    "Applying license from installer failed. Exception:\n{Exception}",
                                    e);

                                throw;
                            }
                        }
                        finally
                        {
                            try
                            {
                                File.Delete(licensePath);
                            }
                            catch (Exception e)
                            {
                                // A failed delete is only logged and does not change whether the
                                // license was applied.
                                logger.LogError("Unable to remove license file after use, ex: {Exception}", e);
                            }
                        }
                    }
                    else
                    {
                        // use license from configuration database
                        using (var c =
                                new Common.Integration.Configuration.ConfigurationManager(
                                    new ConfigurationDataSetLoader(Data)))
                        {
                            // Each of the three license records is read separately. A missing
                            // record leaves its variable null and logs a warning, without stopping
                            // the other reads.
                            Common.Integration.Configuration.License l1 = null;
                            Common.Integration.Configuration.License l2 = null;
                            Common.Integration.Configuration.License l3 = null;

                            try
                            {
                                l1 = c.Licenses.GetServerLicense();
                            }
                            catch (ConfigurationItemNotFoundException)
                            {
                                logger.LogWarning("The server license was not found in the database");
                            }

                            try
                            {
                                l2 = c.Licenses.LicenseOwner;
                            }
                            catch (ConfigurationItemNotFoundException)
                            {
                                logger.LogWarning("The license owner was not found in the database");
                            }

                            try
                            {
                                l3 = c.Licenses.SitesInformation;
                            }
                            catch (ConfigurationItemNotFoundException)
                            {
                                logger.LogWarning("The site information license was not found in the database");
                            }

                            // Owner and sites information are applied before the server license
                            // itself, and each only when its record was found and has data.
                            if (l2?.HasData == true)
                            {
                                //Update licensed owner information
                                UpdateLicenseOwner((string)l2.DataAsString);
                            }

                            if (l3?.HasData == true)
                            {
                                UpdateSitesInformation((string)l3.DataAsString);
                            }

                            // A stored license is applied with LicenseUpdateOption.DataConversion
                            // and does not set licenseVerified. Without one, a license file beside
                            // the executing assembly is tried next, and only if none exists is the
                            // unlicensed-server warning sent to the status, event and system logs.
                            if (l1?.HasData == true)
                            {
                                UpdateLicense((byte[])l1.DataAsBytes, LicenseUpdateOption.DataConversion);
                            }
                            else if (FindFirstFile(
                                        Path.GetDirectoryName(
                                                Assembly.GetExecutingAssembly().Location),
                                        "lic", out licensePath))
                            {
                                ApplyAndPersistLicenseFromFile(licensePath);
                                licenseVerified = true;
                            }
                            else
                            {
                                OnStatusMessage(LogEntryId.LicenseUnLicensedServer);
                                ServerLogManager.AddEventLogEntry(LogEntryId.LicenseUnLicensedServer, EventLogEntryType.Warning);
                                AuditAndSystemLogger?.SystemLog(LogLevel.Warning, LogEntryId.LicenseUnLicensedServer, Guid.Empty, Environment.MachineName, SourceType.Server, () => LogDefinitions.LicenseUnLicensedServer);
                            }

                            // Automatic activation is queued only when it is enabled and
                            // activation is required. This check runs only on the database path,
                            // not after a license file from the common data folder. A
                            // DatabaseException during the check is logged and ignored, while
                            // other exceptions reach the license catches below.
                            try
                            {
                                if (LicenseManager.QueryAutomaticLicenseActivationEnabled() && LicenseManager.IsActivationRequired())
                                {
                                    LicenseManager.QueueAutomaticActivation();
                                }
                            }
                            catch (DatabaseException dbex)
                            {
                                Logger.LogWarning(
                                    "AutomaticLicenseActivation: Database lookup failed while checking if automatic license activation is enabled  during startup; Exception: \n{Exception}",
                                    dbex);
                            }
                        }

                    }
                }
                catch (LicenseException lex)
                {
                    // License errors from this block are downgraded to warnings and startup
                    // continues; the error number is the only detail reported.
                    OnStatusMessage(LogEntryId.LicenseInitializeFailed, new[] { lex.ErrorNumber.ToString(CultureInfo.InvariantCulture) });
                    ServerLogManager.AddEventLogEntry(LogEntryId.LicenseInitializeFailed, EventLogEntryType.Warning, lex.ErrorNumber.ToString(CultureInfo.InvariantCulture));
                    AuditAndSystemLogger?.SystemLog(LogLevel.Warning, LogEntryId.LicenseInitializeFailed, Guid.Empty, Environment.MachineName, SourceType.Server, () => LogDefinitions.LicenseUpdateFailed, lex.ErrorNumber.ToString(CultureInfo.InvariantCulture));
                }
                catch (OutOfMemoryException) { throw; }
                catch (Exception newException1)
                {
                    // Any other exception from the license block, including a rethrown apply
                    // failure, is also logged as a warning and not rethrown.
                    OnStatusMessage(LogEntryId.LicenseInitializeFailed, new[] { newException1.Message });
                    ServerLogManager.AddEventLogEntry(LogEntryId.LicenseInitializeFailed, EventLogEntryType.Warning, newException1.Message);
                    AuditAndSystemLogger?.SystemLog(LogLevel.Warning, LogEntryId.LicenseInitializeFailed, Guid.Empty, Environment.MachineName, SourceType.Server, () => LogDefinitions.LicenseUpdateFailed, newException1.Message);
                }
                

                try
                {
                    // Every exception from this check except OutOfMemoryException is swallowed.
                    CheckLicenseWithLogging();
                }
                catch (OutOfMemoryException) { throw; }
                catch
                {
                    //Not really motivated, as the license manager is the authority for bad license
                }

                // The rule engine is initialized and configured here but started only after the
                // web service opens further below. A failure in this stage is logged and does not
                // stop startup.
                try
                {
                    OnStatusMessage(Resources.StatusInitializeRuleProcessor);
                    InitializeRuleEngine();
                    // Only these configuration tables go into the data set handed to the rule
                    // engine through ConfigurationAdapter, so a table missing from this list is
                    // absent from the rule engine's view.
                    string[] tablesToLoad = new string[]
                        {
                            ConfigurationDataSet.ReadOnlyInstance.EventTypes.TableName,
                            ConfigurationDataSet.ReadOnlyInstance.DeviceGroups.TableName,
                            ConfigurationDataSet.ReadOnlyInstance.DeviceGroupMembers.TableName,
                            ConfigurationDataSet.ReadOnlyInstance.ServerGroup.TableName,
                            ConfigurationDataSet.ReadOnlyInstance.ServerGroupMembership.TableName,
                            ConfigurationDataSet.ReadOnlyInstance.TimeProfile.TableName,
                            ConfigurationDataSet.ReadOnlyInstance.Rules.TableName,
                            ConfigurationDataSet.ReadOnlyInstance.Recorders.TableName,
                            ConfigurationDataSet.ReadOnlyInstance.RuleVariables.TableName
                        };


                    var cds = Data.LoadConfigurationDataSetTables(tablesToLoad);
                    _ruleEngine.SetConfiguration(new ConfigurationAdapter(cds));

                }
                catch (OutOfMemoryException) { throw; }
                catch (Exception newException1)
                {
                    OnStatusMessage(LogEntryId.InitializeServerRuleProcessorFailed, new[] { newException1.Message });
                    ServerLogManager.AddEventLogEntry(LogEntryId.InitializeServerRuleProcessorFailed, EventLogEntryType.Error, newException1.Message);
                    AuditAndSystemLogger?.SystemLog(LogLevel.Error, LogEntryId.InitializeServerRuleProcessorFailed, Guid.Empty, Environment.MachineName, SourceType.Server, () => LogDefinitions.InitializeServerRuleProcessorFailed, newException1.Message);
                }

                // Waits for the VMO server connection, passing whether a license file was applied
                // during this run.
                WaitForVMOServerConnection(licenseVerified);
                try
                {
                    // A failure of the command processor is fatal.
                    OnStatusMessage(Resources.StatusStartCommandProcessor);
                    InitializeCommandProcessor();
                }
                catch (OutOfMemoryException) { throw; }
                catch (Exception newException1)
                {
                    OnStatusMessage(LogEntryId.InitializeServerCommandProcessorFailed, new[] { newException1.Message });
                    ServerLogManager.AddEventLogEntry(LogEntryId.InitializeServerCommandProcessorFailed, EventLogEntryType.Error, newException1.Message);
                    throw;
                }
              
                // The inner block limits the connection object's scope; vmoClient is used only to
                // build the IdP log handler below.
                VmoClient vmoClient;
                {
                    var vmoServerConnection = new ServerConnection(ServerConfig.Instance.VmoCommunicationConfiguration.ServerName)
                    {
                        ServerPort = ServerConfig.Instance.VmoCommunicationConfiguration.Port
                    };
                    vmoClient = new VmoClient(vmoServerConnection);
                }

                var idpLogHandler = new IdpLogHandler(vmoClient, ServerEnvironment);
                // IdpLogRetriever is built from the idp_log_event token cache, the log receiver,
                // the data component factory, the log configuration, the handler and the audit
                // logger. Here it is only added to _backgroundServices; the loop near the end of
                // Initialize starts it.
                var idpLogRetriever =
                    new IdpLogRetriever(ServerConfig.Instance.WebApiConfig.AuthorizationServerUri,
                                        IdpEventLogTokenCache,
                                        _serviceContainer.GetRequiredService<ILogReceiver>(),
                                        _serviceContainer.GetRequiredService<IDataComponentFactory>(),
                                        ServerConfig.Instance.LogConfiguration,
                                        idpLogHandler,
                                        AuditAndSystemLogger);
                _backgroundServices.Add(idpLogRetriever);

                try
                {
                    // Opening the web service is fatal on failure, and the failure is reported
                    // under the InitializeVmoServerObjectFailed entry id.
                    _serverWebService.Open();
                }
                catch (OutOfMemoryException) { throw; }
                catch (Exception newException1)
                {
                    OnStatusMessage(LogEntryId.InitializeVmoServerObjectFailed, new[] { newException1.Message });
                    ServerLogManager.AddEventLogEntry(LogEntryId.InitializeVmoServerObjectFailed, EventLogEntryType.Error, newException1.Message);
                    AuditAndSystemLogger?.SystemLog(LogLevel.Error, LogEntryId.InitializeVmoServerObjectFailed, Guid.Empty, Environment.MachineName, SourceType.Server, () => LogDefinitions.InitializeVmoServerObjectFailed, newException1.Message);
                    throw;
                }
                // The SNMP server and device data distribution start without their own guard, so a
                // failure in either goes to the outer ServerFailed catch.
                StartSnmpServer();
                deviceDataDistributionManager.Start();
                try
                {
                    // Starts the rule engine configured above; a failure is logged and startup
                    // continues.
                    OnStatusMessage(Resources.StatusStartRuleProcessor);
                    _ruleEngine.Start();
                }
                catch (OutOfMemoryException) { throw; }
                catch (Exception newException1)
                {
                    OnStatusMessage(LogEntryId.InitializeServerRuleProcessorFailed, new[] { newException1.Message });
                    ServerLogManager.AddEventLogEntry(LogEntryId.InitializeServerRuleProcessorFailed, EventLogEntryType.Error, newException1.Message);
                    AuditAndSystemLogger?.SystemLog(LogLevel.Error, LogEntryId.InitializeServerRuleProcessorFailed, Guid.Empty, Environment.MachineName, SourceType.Server, () => LogDefinitions.InitializeServerRuleProcessorFailed, newException1.Message);
                }
                try
                {
                    // Recorder communication failures are fatal, except for cancellation, which is
                    // handled below.
                    OnStatusMessage(Resources.StatusStartRecorderCommunication);
                    // Start the RecorderCommManager
                    RecorderCommManager.Initialize(ServerConfig.Instance);
                }
                catch (OutOfMemoryException) { throw; }
                catch (OperationCanceledException)
                {
                    // Cancellation is treated as shutdown: _closing is set and Initialize returns
                    // with IsInitialized false. This skips the remaining stages, timers, scheduled
                    // tasks and background services, and no failure is logged.
                    _closing = true;
                    return;
                }
                catch (Exception newException1)
                {
                    OnStatusMessage(LogEntryId.InitializeRecorderCommunicationFailed, new[] { newException1.Message });
                    ServerLogManager.AddEventLogEntry(LogEntryId.InitializeRecorderCommunicationFailed, EventLogEntryType.Error, newException1.Message);
                    AuditAndSystemLogger?.SystemLog(LogLevel.Error, LogEntryId.InitializeRecorderCommunicationFailed, Guid.Empty, Environment.MachineName, SourceType.Server, () => LogDefinitions.InitializeRecorderCommunicationFailed, newException1.Message);
                    throw;
                }

                try
                {
                    // A failure of the task manager is fatal.
                    OnStatusMessage(Resources.StatusStartTaskManager);

                    ServerTaskManager.Instance.Start();
                }
                catch (OutOfMemoryException) { throw; }
                catch (Exception newException1)
                {
                    OnStatusMessage(LogEntryId.InitializeTaskManagerFailed, new[]
                                                                                    {newException1.Message});
                    ServerLogManager.AddEventLogEntry(LogEntryId.InitializeTaskManagerFailed, EventLogEntryType.Error, newException1.Message);
                    AuditAndSystemLogger?.SystemLog(LogLevel.Error, LogEntryId.InitializeTaskManagerFailed, Guid.Empty, Environment.MachineName, SourceType.Server, () => LogDefinitions.InitializeTaskManagerFailed, newException1.Message);
                    throw;
                }

                //Purge any data folders from disk that were left by others
                //This likely happens when recording server crashes and there are some uncommitted transactions.
                try
                {
                    // A purge failure is only logged together with the folder path, and startup
                    // continues.
                    ServerFileStorage.PurgeDataFolder();
                }
                catch (OutOfMemoryException) { throw; }
                catch (Exception newException1)
                {
                    Logger.LogError("Failed to purge the ServerFileStorage folder. Error: {ExceptionMessage}; Path: {Path}", newException1.Message, ServerFileStorage.RootDirectory);
                }

                // The token refresh and the evidence lock scheduler start run unguarded, so their
                // failures go to the outer catch.
                TokenHandler.UpdateSecurityToken();
                // Both intervals are copied from configuration before Start, so the scheduler
                // begins with them.
                _evidenceLockUpdateScheduler.TimeBetweenAllSizesUpdates = ServerConfig.Instance.EvidenceLockUpdateConfig.TimeBetweenUpdateAllSizes;
                _evidenceLockUpdateScheduler.TimeBetweenUknownSizeUpdates = ServerConfig.Instance.EvidenceLockUpdateConfig.TimeBetweenUpdateOfUnknownSizes;
                _evidenceLockUpdateScheduler.Start();
                
                // Timers are armed only for a positive interval. The due time and the period are
                // both set to the interval, so with 5 minutes the first tick comes 5 minutes after
                // startup and then every 5 minutes. A zero or negative interval leaves the timer
                // untouched here.
                if (ServerConfig.Instance.GarbageCollectInterval.Ticks > 0)
                    _GCTimer.Change(ServerConfig.Instance.GarbageCollectInterval, ServerConfig.Instance.GarbageCollectInterval);

                if (ServerConfig.Instance.MemoryLogInterval.Ticks > 0)
                    _MemoryLoggerTimer.Change(ServerConfig.Instance.MemoryLogInterval, ServerConfig.Instance.MemoryLogInterval);

                // The started event is written to ServerLogManager, the status messages and the
                // system log.
                ServerLogManager.Instance.AddLogEntry(LogEntryId.ServerStarted);

                OnStatusMessage(LogEntryId.ServerStarted);

                AuditAndSystemLogger?.SystemLog(LogLevel.Information, LogEntryId.ServerStarted, Guid.Empty, Environment.MachineName, SourceType.Server, () => LogDefinitions.ServerStarted);
            }
            catch (OutOfMemoryException) { throw; }
            catch (Exception newException1)
            {
                // Final catch for every fatal stage: the stage-specific entry was already written,
                // so the failure is recorded a second time here as ServerFailed before it is
                // rethrown.
                OnStatusMessage(LogEntryId.ServerFailed, new[] { newException1.Message });
                ServerLogManager.AddEventLogEntry(LogEntryId.ServerFailed, EventLogEntryType.Error, newException1.Message);
                AuditAndSystemLogger?.SystemLog(LogLevel.Error, LogEntryId.ServerFailed, Guid.Empty, Environment.MachineName, SourceType.Server, () => LogDefinitions.ServerFailed, newException1.Message);
                throw;
            }

            try
            {
                // The failover check runs only for failover cluster members that have a local
                // webserver URI. It runs on a thread-pool task that is not awaited, so this try
                // covers only starting the task; an exception inside
                // CheckAndFireMsFailoverStartEvent is not caught here.
                if (ServerConfig.Instance.IsFailoverClusterMember && ServerConfig.Instance.ClusterLocalWebserverUri != null)
                {
                    // Only check while failover support is configured.
                    Task.Run(() =>
                    {
                        CheckAndFireMsFailoverStartEvent();
                    }).ConfigureAwait(false);
                }
            }
            catch (OutOfMemoryException) { throw; }
            catch (Exception newException)
            {
                // Just trace failure so we can get information in support logs if needed. 
                Logger.LogError("Failed to check Management server failover status during startup. Error: {ExceptionMessage}", newException.Message);
            }

            // start maintenance tasks
            Scheduler.ScheduleTask(new ScheduledCommand(new CleanupHardwareDefinitionsCommand(), Scheduler, TimeSpan.FromMinutes(10)), TimeSpan.FromMinutes(30));
            // Evidence lock work for older recorders is scheduled after the configured startup
            // wait, and not at all when that wait is Timeout.InfiniteTimeSpan. Like the
            // hardware-definition cleanup just above, it is queued only after every stage has
            // finished.
            if (ServerConfig.Instance.EvidenceLockOldRecorderConfig.WaitTimeAfterStartup != Timeout.InfiniteTimeSpan)
            {
                Scheduler.ScheduleTask(new ScheduledCommand(new EvidenceLockOnOldRecorderCommand2()), ServerConfig.Instance.EvidenceLockOldRecorderConfig.WaitTimeAfterStartup);
            }

            // Each background service not yet started is started synchronously, one after another.
            // A service that throws here propagates out of Initialize without passing the
            // ServerFailed catch, and IsInitialized stays false.
            foreach (var backgroundService in _backgroundServices)
            {
                if (!backgroundService.IsStarted)
                {
                    backgroundService.Start().ConfigureAwait(false).GetAwaiter().GetResult();
                }
            }

            logger.LogInformation("Server initialization done.");

            // IsInitialized becomes true only on this path; every early return or exception above
            // leaves it false.
            IsInitialized = true;
            
            // as part of migration to IIS hosted rest service we now cache which licenses exists, because now it doesn't change during a session due to REST service not updating them.
            // this is only cleared when the server service is started and also ensure this is executed after initialization is done
            var cachedLicenseInfo = ServiceContainer.Instance.GetService<ICachedLicenseInfo>();
            // Any early return or exception above skips this clearing step.
            cachedLicenseInfo.ClearCachedLicenseInfo();
        }
    }
}
