/*
 * Handles part of the recorder's startup and all of its shutdown. At startup, failover banks are
 * rebuilt from GUID-named folders under the default media database path, and configuration is
 * loaded on a long-running task, from the on-disk caches or from the server, before the license
 * and rule engine configuration are applied. Registration checks guard the local secret with a
 * machine-wide mutex and compare the authorization server scheme with the web API setting. Media
 * database events are forwarded to an event processor, and repair or archiving changes trigger
 * info-collection commands. Close stops every subsystem in a fixed order. It first sets
 * ClosingEvent and IsClosing, which also cut short the server-connection retry loop used during
 * startup.
 */
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Logging;
using VideoOS.Common.Integration.Security;
using VideoOS.Common.Integration.SnmpTrap;
using VideoOS.Common.Integration.Trigger;
using VideoOS.Common.Integration.Utilities;
using VideoOS.Common.Platform.AccessControl.Management;
using VideoOS.Common.Platform.Adapters.Rules.Common;
using VideoOS.Common.Platform.Database;
using VideoOS.Common.Platform.Database.Exceptions;
using VideoOS.Common.Platform.Database.Types;
using VideoOS.Common.Platform.Discovery;
using VideoOS.Common.Platform.Drivers;
using VideoOS.Common.RecorderFileStorage;
using VideoOS.Common.ServerLog;
using VideoOS.Common.Telemetry.Abstractions;
using VideoOS.Common.Telemetry.Otel;
using VideoOS.HttpSys.SelfHostingAuthRequest;
using VideoOS.IdentityServer.Common;
using VideoOS.IO.Drivers.Discovery;
using VideoOS.Management.Common;
using VideoOS.Management.Common.Extensions;
using VideoOS.Recorder.AppLogs;
using VideoOS.Recorder.AppLogs.Models;
using VideoOS.Recorder.AppSettings;
using VideoOS.Recorder.AppSettings.Models;
using VideoOS.Recorder.AppSettings.Models.Search;
using VideoOS.Recorder.WebService.Identity;
using VideoOS.Rules;
using VideoOS.Rules.Adapters;
using VideoOS.Rules.Interfaces;
using VideoOS.Utilities;
using VideoOS.Utilities.Licensing;
using VideoOS.Utilities.Version;

using VideoOS.Recorder.Properties;
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using PlatformLogDefinitions = VideoOS.Common.Integration.Properties.LogDefinitions;
using System.Net.Http;
using VideoOS.Common.Integration.Media;
using VideoOS.Recorder.EdgeStorage;
using VideoOS.Utilities.Authorization;
using VideoOS.Recorder.WebService.Shared;
using System.Runtime.Caching;
using MediaDbEventArgs = VideoOS.Database.MediaDbEventArgs;
using LogLevel = Microsoft.Extensions.Logging.LogLevel;

namespace VideoOS.Recorder
{
    internal partial class Recorder : IRecorder, IRuleActionDataProvider, ISecretRecorderRuleActionDataProvider, IRecorderInfo
    {
        /// <summary>
        /// Rebuilds failover banks from disk. Each subdirectory of the default database path whose
        /// name parses as a GUID is registered as a failover bank. Banks that hold data get a
        /// failover storage configuration, with size and retention limits taken from
        /// RecorderConfig; empty banks are removed again. Folders with other names, such as "temp",
        /// are skipped. If the path does not exist, it is only created and no bank is loaded.
        /// </summary>
        private void FailoverLoadOrCleanupBanks()
        {
            IMediaDb mediaDb = MediaDbManager.MediaDb;
            // Evidence locks are reset to an empty set before any bank is added.
            mediaDb.SetEvidenceLocks(new EvidenceLocks[0]);

            string mediaDbPath = RecorderConfig.Instance.Database.DefaultDatabasePath;
            var DirInfo = new System.IO.DirectoryInfo(mediaDbPath);
            if (DirInfo.Exists)
            {
                // A single channel serves every bank in the loop and is disposed when the loop
                // ends, even if an exception leaves the loop.
                using (RawDbChannel channel = mediaDb.CreateChannel())
                {
                    foreach (System.IO.DirectoryInfo dir in DirInfo.GetDirectories())
                    {
                        if (Guid.TryParse(dir.Name, out Guid id))
                        {
                            try
                            {
                                // The bank is registered before its data check, so the check and a
                                // possible RemoveDatabaseOnFailover both act on an
                                // already-registered bank.
                                mediaDb.AddDatabaseOnFailover(mediaDbPath, id, channel);
                                string bankId = id.ToString();
                                // Guid.ToString() gives the default hyphenated form, which is used
                                // both as the bank id and to build the bank folder path.
                                if (mediaDb.BankHasData(mediaDbPath, bankId, channel))
                                {
                                    string storageDescription = mediaDb.GetStorageDescription(bankId, channel);
                                    string bankPath = MediaDb.CreateBankPath(mediaDbPath, bankId);

                                    // The storage description and bank path come from the bank
                                    // just read, while the size and retention limits are the same
                                    // for every failover bank.
                                    VideoOS.Database.StorageConfiguration failoverStorageConfiguration = MediaDbConfigurationWriter.GetFailoverStorageConfiguration(
                                        storageDescription, //The name of the storage as it's displayed in Management Client.
                                        bankPath, //The path to the folder used by the failover storage
                                        RecorderConfig.Instance.Database.FailoverStorage.MaxSizeMB,
                                        RecorderConfig.Instance.Database.FailoverStorage.MaxRetentionMinutes);

                                    mediaDb.ApplyStorageConfiguration(failoverStorageConfiguration);
                                }
                                else
                                    mediaDb.RemoveDatabaseOnFailover(mediaDbPath, id, true, channel);
                            }
                            catch (VideoOS.Database.DatabaseException ex)
                            {
                                // Only a DatabaseException is logged and skipped, so one bad bank
                                // does not stop the others; any other exception type leaves this
                                // method.
                                Logger.LogError("Unable to add bank with id={0} during startup: {1}", id, ex.Message);
                                continue;   // Try next
                            }
                        }
                    }
                }
            }
            else
                mediaDb.CreateDirectory(mediaDbPath);
        }

        /// <summary>
        /// Passes each media database event unchanged to the event processor.
        /// </summary>
        private void MediaDbManager_DatabaseEventReceived(object sender, MediaDbEventArgs e)
        {
            _mediaDbEventProcessor.ProcessEvent(e);
        }

        /// <summary>
        /// Marks a repair as running: it raises the shared repair count and adds the
        /// RepairingDatabase status. DatabaseRepairEnd undoes both steps. A null or empty message
        /// is not shown as a status.
        /// </summary>
        private void MediaDbEventProcessor_DatabaseRepairStart(object sender, RepairingDatabaseEventArgs e)
        {
            MediaDbRepairStatus.IncrementRepairCount();
            _recorderStatus.AddStatus(RecorderStatuses.RepairingDatabase);

            if (!string.IsNullOrEmpty(e.Message))
            {
                OnStatusMessage(e.Message);
            }

            // The command is started asynchronously and its response goes to a NullResponseSink,
            // so the handler neither waits for the result nor sees it.
            var command = new CollectRecorderInfoCommand(RecorderInfoTypes.RepairInfo, false);
            CommandProcessor.ProcessAsync(command, Instance.RecorderCallContextInfo, new NullResponseSink());
        }

        /// <summary>
        /// Counterpart of DatabaseRepairStart: it lowers the repair count, removes the
        /// RepairingDatabase status and again queues a repair-info collection.
        /// </summary>
        private void MediaDbEventProcessor_DatabaseRepairEnd(object sender, RepairingDatabaseEventArgs e)
        {
            MediaDbRepairStatus.DecrementRepairCount();
            _recorderStatus.RemoveStatus(RecorderStatuses.RepairingDatabase);

            if (!string.IsNullOrEmpty(e.Message))
            {
                OnStatusMessage(e.Message);
            }

            var command = new CollectRecorderInfoCommand(RecorderInfoTypes.RepairInfo, false);
            CommandProcessor.ProcessAsync(command, Instance.RecorderCallContextInfo, new NullResponseSink());
        }

        /// <summary>
        /// Any archiving change queues an ArchiveInfo collection, using the same fire-and-forget
        /// pattern as the repair handlers.
        /// </summary>
        private void MediaDbEventProcessor_ArchivingChanged(object sender, EventArgs e)
        {
            var command = new CollectRecorderInfoCommand(RecorderInfoTypes.ArchiveInfo, false);
            CommandProcessor.ProcessAsync(command, Instance.RecorderCallContextInfo, new NullResponseSink());
        }

        /// <summary>
        /// Runs as a LongRunning task because LoadConfigurationFromServer can retry every 5 seconds
        /// until the server attaches. The steps run in order: load the configuration, then the
        /// license, then the rule engine configuration. A failure in the license or rule step is
        /// reported and rethrown as RecorderStartupException, which faults the returned task and
        /// skips any later step.
        /// </summary>
        private Task LoadAndApplyConfigurationAsync()
        {
            return Task.Factory.StartNew(() =>
            {
                bool configurationOk = LoadConfigurationFromDiskOrServer();

                if (!configurationOk)
                {
                    OnStatusMessage(Resources.StatusNoRecordingServerConfiguration);
                    // Without a usable configuration, empty datasets are installed so that the
                    // license and rule steps below still run, against an empty configuration.
                    ConfigurationDatasetHolder.SetConfigurationDataset(new ConfigurationDataSet());
                    SecurityProvider.SetSecurityDataset(new SecurityDataSet());
                }
                else
                {
                    DisplayName = ConfigurationDatasetHolder.FindSourceDisplayName(RecorderId, SourceType.Recorder);
                }

                try
                {
                    OnStatusMessage(Resources.StatusStartLicenseManager);
                    // A zero-length array skips UpdateLicense. A null return would throw
                    // NullReferenceException here, which the catch below wraps as a startup
                    // failure.
                    byte[] licenseData = ConfigurationDatasetHolder.GetRecorderLicenseData();
                    if (licenseData.Length != 0)
                        LicenseManager.UpdateLicense(licenseData);
                    OnStatusMessage(Resources.StatusLicenseManagerConfigured);
                }
                catch (OutOfMemoryException)
                {
                    // OutOfMemoryException is rethrown unchanged so it is never reported or
                    // wrapped as an ordinary startup failure.
                    throw;
                }
                catch (Exception ex)
                {
                    // The failure is reported to the status message, the event log and the system
                    // log before it is wrapped.
                    OnStatusMessage(LogEntryId.InitializeLicenseManagerFailed, ex.Message);
                    RecorderLogManager.AddEventLogEntry(LogEntryId.InitializeLicenseManagerFailed, EventLogEntryType.Error, ex.Message);
                    AuditAndSystemLogger.SystemLog(LogLevel.Error, LogEntryId.InitializeLicenseManagerFailed, Instance.ServiceId,
                        OemResources.Instance.Recorder.ServiceName, SourceType.Recorder, () => PlatformLogDefinitions.InitializeLicenseManagerFailed, ex.Message);
                    throw new RecorderStartupException(ex.Message, ex);
                }

                try
                {
                    OnStatusMessage(Resources.StatusStartConfigureRuleProcessor);
                    // Applied only after the license step has succeeded, because a license failure
                    // throws before this point.
                    ConfigurationDatasetHolder.ApplyRuleEngineConfiguration();
                    OnStatusMessage(Resources.StatusRuleProcessorConfigured);
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    OnStatusMessage(LogEntryId.InitializeRecorderRuleProcessorInitializeFailed, ex.Message);
                    RecorderLogManager.AddEventLogEntry(LogEntryId.InitializeRecorderRuleProcessorInitializeFailed, EventLogEntryType.Error, ex.Message);
                    AuditAndSystemLogger.SystemLog(LogLevel.Error, LogEntryId.InitializeRecorderRuleProcessorInitializeFailed, Instance.ServiceId,
                        OemResources.Instance.Recorder.ServiceName, SourceType.Recorder, () => PlatformLogDefinitions.InitializeRecorderRuleProcessorInitializeFailed, ex.Message);
                    throw new RecorderStartupException(ex.Message, ex);
                }
            }, TaskCreationOptions.LongRunning);
        }

        private void EnsureRecorderRegistration()
        {
            // The "Global\" prefix puts the mutex in the machine-wide namespace, so processes in
            // any session take turns creating and reading the secret.
            using (var mutex = new System.Threading.Mutex(false, @"Global\VideoOS.Recorder.EnsureUserEncryptedSecret"))
            {
                // Waits with no timeout, so this blocks for as long as another holder keeps the
                // mutex.
                mutex.WaitOne();
                try
                {
                    SecretHandler.EnsureUserEncryptedSecret();
                    Secret = new string(SecretHandler.ReadSecret());
                }
                finally
                {
                    // Released in finally so that a failing EnsureUserEncryptedSecret or
                    // ReadSecret does not leave the mutex held; the release must happen on the
                    // thread that acquired it.
                    mutex.ReleaseMutex();
                }
            }

            // The address checks run after the secret step, so the secret is ensured even when the
            // configuration then proves invalid.
            if (RecorderConfig.Instance.Server.AuthorizationServerAddress == null)
            {
                throw new RecorderConfigurationInvalidException(VideoOS.Recorder.Properties.Resources.StatusIdpAuthenticationBroken);
            }

            // Uri.Scheme is lower case and the UriScheme constants are "https" and "http", so the
            // comparison that follows is an exact match of those strings.
            var baseUri = RecorderConfig.Instance.WebApi.SecureServer ? Uri.UriSchemeHttps : Uri.UriSchemeHttp;
            if (RecorderConfig.Instance.Server.AuthorizationServerAddress.Scheme != baseUri)
            {
                throw new RecorderConfigurationInvalidException(FormattableString.Invariant($"The {nameof(RecorderConfig.Instance.Server.AuthorizationServerAddress)} cannot have a scheme of {RecorderConfig.Instance.Server.AuthorizationServerAddress.Scheme} when {nameof(RecorderConfig.Instance.WebApi.SecureServer)} is set to {RecorderConfig.Instance.WebApi.SecureServer}."));
            }
        }

        /// <summary>
        /// Initializes device discovery on its cache directory and requires discovery version 5 or
        /// higher. For example, 4 throws and 5 passes. Three known discovery exception types are
        /// logged and turned into InvalidRecordingServerSetupException with a generic message; any
        /// other exception passes through unchanged. The using declaration disposes the discovery
        /// object when the method returns.
        /// </summary>
        private void CheckRecorderPrerequisites()
        {
            using var deviceDiscovery = new DeviceDiscovery(RecorderConfig.Instance.Files.DeviceDiscoveryCacheDirectory);

            try
            {
                deviceDiscovery.Logger = new VideoOS.Utilities.Telemetry.LegacyILogAdapter(Logger);
                deviceDiscovery.Initialize();
                var requiredDiscoveryVersion = 5;
                var actualDiscoveryVersion = deviceDiscovery.QueryVersion();
                // The InvalidRecordingServerSetupException thrown here is not one of the caught
                // types, so it leaves the method with the version message intact.
                if (actualDiscoveryVersion < requiredDiscoveryVersion)
                {
                    var errorMessage = $"The version of the device discovery is not supported. Required version (minimum): {requiredDiscoveryVersion} (device pack 5.9); Actual version: {actualDiscoveryVersion}.";
                    Logger.LogError(errorMessage);
                    throw new InvalidRecordingServerSetupException(errorMessage);
                }
            }
            catch (DiscoveryProxyServerUnavailableException e)
            {
                var errorMessage = "Failed to initialize the device discovery component.";
                Logger.LogError("{0}. Exception: {1}", errorMessage, e);
                throw new InvalidRecordingServerSetupException(errorMessage);
            }
            catch (DiscoveryProxyUnknownException e)
            {
                var errorMessage = "Failed to initialize the device discovery component.";
                Logger.LogError("{0}. Exception: {1}", errorMessage, e);
                throw new InvalidRecordingServerSetupException(errorMessage);
            }
            catch (GetScannerException e)
            {
                var errorMessage = "Failed to initialize the device discovery component.";
                Logger.LogError("{0}. Exception: {1}", errorMessage, e);
                throw new InvalidRecordingServerSetupException(errorMessage);
            }
        }

        /// <summary>
        /// Calls CommunicationManager.Start until it returns Attached or AttachedPending, waiting
        /// up to 5 seconds between attempts. Any exception other than an interruption or
        /// OutOfMemoryException ends the loop, is reported and produces false, because the loop
        /// only ever repeats with a non-attached state. AttachedPending also returns false, after a
        /// status message. Attached triggers a first full configuration refresh.
        /// </summary>
        private bool LoadConfigurationFromServer()
        {
            AttachState attachState = AttachState.NotConnected;

            try
            {
                OnStatusMessage(VideoOS.Recorder.Properties.Resources.StatusStartServerConnection);
                while (attachState != AttachState.AttachedPending && attachState != AttachState.Attached)
                {
                    attachState = Instance.CommunicationManager.Start(false);
                    // Checked only after Start returns, so a Close during a blocking Start is
                    // noticed once that call completes.
                    if (IsClosing)
                    {
                        throw new RecorderStartupInterruptedException("The recorder was interrupted during startup.");
                    }

                    if (attachState != AttachState.Attached && attachState != AttachState.AttachedPending)
                    {
                        OnStatusMessage(VideoOS.Recorder.Properties.Resources.StatusNoConfigWaitForServer);
                        // Close sets ClosingEvent, so this wait returns early. The loop then makes
                        // one more Start call before the IsClosing check throws
                        // RecorderStartupInterruptedException.
                        ClosingEvent.WaitOne(5000);
                    }
                }
            }
            catch (RecorderStartupInterruptedException)
            {
                // Rethrown so that an interrupted startup is not logged as a server-connection
                // failure.
                throw;
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                OnStatusMessage(LogEntryId.InitializeServerConnectionFailed, ex.Message);
                RecorderLogManager.AddEventLogEntry(LogEntryId.InitializeServerConnectionFailed, EventLogEntryType.Error, ex.Message);
                AuditAndSystemLogger.SystemLog(LogLevel.Error, LogEntryId.InitializeServerConnectionFailed, Instance.ServiceId,
                        OemResources.Instance.Recorder.ServiceName, SourceType.Recorder, () => PlatformLogDefinitions.InitializeServerConnectionFailed, ex.Message);
            }

            if (attachState == AttachState.AttachedPending)
            {
                OnStatusMessage(VideoOS.Recorder.Properties.Resources.StatusRecorderNotEnabledOnServer);
            }

            if (attachState == AttachState.Attached)
            {
                OnStatusMessage(VideoOS.Recorder.Properties.Resources.StatusServerConnected);
                // The complete configuration and security are fetched from the server as a first update. A
                // ReconnectRequired result drops the connection so a later attempt starts over.
                RefreshConfigStatus refreshResponse = RefreshConfigFromAndToServer(firstUpdate: true, configDto: true, secutityDto: true);
                // The result returned is the _configurationFromServerOk field, not
                // refreshResponse. Resetting attachState here only affects this local variable.
                if (refreshResponse != RefreshConfigStatus.Success)
                {
                    attachState = AttachState.NotConnected;
                    if (refreshResponse == RefreshConfigStatus.ReconnectRequired)
                    {
                        Instance.CommunicationManager.Disconnect();
                    }
                }
                return _configurationFromServerOk;
            }
            return false;
        }

        /// <summary>
        /// On a failover server, both cache files are deleted first (File.Delete does not throw for
        /// a missing file), so a failover always loads from the server. Otherwise both cache files
        /// must exist, and each is loaded separately. The cache is used only when both loads
        /// succeed; in every other case the server path runs.
        /// </summary>
        private bool LoadConfigurationFromDiskOrServer()
        {
            Logger.LogInformation("RecorderModule: LoadConfigurationFromDisk");
            bool configurationOk = false;

            if (RecorderConfig.Instance.FailoverServer.InstalledAsFailoverServer)
            {
                System.IO.File.Delete(RecorderConfig.Instance.Files.ConfigurationDataSetCachePath);
                System.IO.File.Delete(RecorderConfig.Instance.Files.SecurityDataSetCachePath);
            }

            if (System.IO.File.Exists(RecorderConfig.Instance.Files.ConfigurationDataSetCachePath)
                && System.IO.File.Exists(RecorderConfig.Instance.Files.SecurityDataSetCachePath))
            {
                bool result1 = false;
                bool result2 = false;

                try
                {
                    OnStatusMessage(VideoOS.Recorder.Properties.Resources.StatusStartLoadCachedConfiguration);
                    result1 = ConfigurationDatasetHolder.LoadConfigurationDatasetCache();
                    if (result1)
                        Engine.DriverFactory.UpdateDriverNumbers(ConfigurationDatasetHolder.GetAllDRARIVELDriverNumbers());
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    // Only the cache file that failed is deleted, so the next start does not try
                    // it again; the security cache is kept.
                    System.IO.File.Delete(RecorderConfig.Instance.Files.ConfigurationDataSetCachePath);
                    OnStatusMessage(LogEntryId.InitializeLoadCachedConfigurationFailed, ex.Message);
                    RecorderLogManager.AddEventLogEntry(LogEntryId.InitializeLoadCachedConfigurationFailed, EventLogEntryType.Error, ex.Message);
                    AuditAndSystemLogger.SystemLog(LogLevel.Error, LogEntryId.InitializeLoadCachedConfigurationFailed, Instance.ServiceId,
                        OemResources.Instance.Recorder.ServiceName, SourceType.Recorder, () => PlatformLogDefinitions.InitializeLoadCachedConfigurationFailed, ex.Message);
                }

                try
                {
                    OnStatusMessage(VideoOS.Recorder.Properties.Resources.StatusStartLoadCachedSecurityConfiguration);
                    result2 = SecurityProvider.LoadSecurityDatasetCache();
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    System.IO.File.Delete(RecorderConfig.Instance.Files.SecurityDataSetCachePath);
                    OnStatusMessage(LogEntryId.InitializeLoadCachedSecurityConfigurationFailed, ex.Message);
                    RecorderLogManager.AddEventLogEntry(LogEntryId.InitializeLoadCachedSecurityConfigurationFailed, EventLogEntryType.Error, ex.Message);
                    AuditAndSystemLogger.SystemLog(LogLevel.Error, LogEntryId.InitializeLoadCachedSecurityConfigurationFailed, Instance.ServiceId,
                        OemResources.Instance.Recorder.ServiceName, SourceType.Recorder, () => PlatformLogDefinitions.InitializeLoadCachedSecurityConfigurationFailed, ex.Message);
                }

                // One success alone is not enough. For example, a loaded configuration with a
                // failed security load still falls back to LoadConfigurationFromServer below.
                if (result1 && result2)
                {
                    OnStatusMessage(VideoOS.Recorder.Properties.Resources.StatusUsingCachedConfiguration);
                    configurationOk = true;
                }
            }

            if (!configurationOk)
            {
                OnStatusMessage(VideoOS.Recorder.Properties.Resources.StatusNoRecordingServerConfiguration);
                configurationOk = LoadConfigurationFromServer();
            }

            return configurationOk;
        }

        /// <summary>
        /// Shutdown sequence. ClosingEvent, the cancellation token and IsClosing are set first so
        /// that waiting startup code wakes and stops. Timers and event subscriptions are then
        /// removed, scheduled tasks are cancelled and subsystems are stopped in a fixed order. The
        /// stop entry is logged while server communication is still up, and two pauses give pending
        /// log traffic time to go out. The logger factory and token caches are disposed last.
        /// </summary>
        public void Close()
        {
            OnStatusMessage(VideoOS.Recorder.Properties.Resources.StatusRecorderShutdown);
            ClosingEvent.Set();
            ClosingTokenSource.Cancel();

            IsClosing = true;
            StopConfigurationCheckTimer();
            StopGarbageCollectTimer();
            StopMemoryLogging();

            // Unsubscribed before the components stop, so communication state changes during
            // teardown no longer reach these handlers.
            CommunicationManager.CommunicationStateChanged -= CommManager_CommunicationStateChanged;
            CommunicationManager.ServerCommunicationBroken -= CommunicationManager_ServerCommunicationBroken;

            Scheduler.CancelAllTasks();
            AsyncResponseSink.Shutdown();

            // Most Stop helpers shown here catch everything except OutOfMemoryException, so one
            // failing component does not keep the later ones from stopping.
            StopWebServer();
            StopFileStorage();
            StopFailoverResponseServer();
            AutomaticDeviceDiscoveryManager.Stop();
            StopRuleEngine();
            StopPtzManager();
            StopEngine();
            StopEdgeStorageManager();
            StopSmartSearchManager();
            StopStatusManager();
            StopRecorderTaskManager();
            StopCommandProcessors();
            StopMediaDatabase();
            StopDriverEventListener();
            StopDriverServices();
            StopSnmpManager();
            ConfigurationDatasetHolder.Stop();
            SecurityProvider.Stop();

            // Logged before StopServerCommunication so the entry can still be delivered; the 500
            // ms sleep follows for the same reason.
            RecorderLogManager.Instance.AddLogEntry(LogEntryId.RecorderStopped, DisplayName);

            AuditAndSystemLogger.SystemLog(LogLevel.Information, LogEntryId.RecorderStopped,
                LogRecorderId, LogRecorderName, SourceType.Recorder, () => PlatformLogDefinitions.RecorderStopped, DisplayName);

            // Give the remaining logging a chance to be sent
            System.Threading.Thread.Sleep(500);

            // Stopped after all other components and after the final log entries, leaving a path
            // for that logging until the end.
            StopServerCommunication();

            // Give the remaining logging a chance to be sent
            System.Threading.Thread.Sleep(1000);

            Logger.LogInformation("Service stopped");

            // Disposed only after the final Logger call, because Logger is used up to this point.
            LocalizedLoggerFactory.Dispose();
            ServerLogsTokenCache.Dispose();
            RecorderTokenCache.Dispose();
        }

        /// <summary>
        /// Disposes both cleanup services before the storage they work on. An exception is logged
        /// only as a warning, and it skips any dispose still left in the try block.
        /// </summary>
        private void StopFileStorage()
        {
            try
            {
                RecorderFileStoragePersistedCleanupService.Dispose();
                RecorderFileStorageTemporaryCleanupService.Dispose();
                RecorderFileStorage.Dispose();
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Logger.LogWarning("Exception during shutdown: Exception:\n{0}", ex);
            }
        }

        private void StopConfigurationCheckTimer()
        {
            // The field is set to null after disposal, so the timer cannot be used again once
            // Close has run.
            _ConfigCheckTimer.Dispose();
            _ConfigCheckTimer = null;
        }

        private void StopGarbageCollectTimer()
        {
            _GCTimer.Dispose();
            _GCTimer = null;
        }

        private void StopMemoryLogging()
        {
            // Change(-1, -1) uses Timeout.Infinite for both values, which stops the timer from
            // firing again before it is disposed.
            _MemoryLoggerTimer.Change(-1, -1);
            _MemoryLoggerTimer.Dispose();
            _MemoryLoggerTimer = null;
        }

        /// <summary>
        /// Stops the web server, then closes drivers and plugins. If WebServer.Stop throws,
        /// CloseDriversAndPlugins is skipped, and the failure is reported as a web server shutdown
        /// error.
        /// </summary>
        private void StopWebServer()
        {
            OnStatusMessage(Resources.StatusWebServerShutdown);
            try
            {
                WebServer.Stop();
                Engine.CloseDriversAndPlugins();
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Logger.LogWarning("Exception during shutdown: Exception:\n{0}", ex);
                OnStatusMessage(LogEntryId.ShutdownWebServerFailed, ex.Message);
                RecorderLogManager.AddEventLogEntry(LogEntryId.ShutdownWebServerFailed, EventLogEntryType.Error, ex.Message);
                AuditAndSystemLogger.SystemLog(LogLevel.Error, LogEntryId.ShutdownWebServerFailed, Instance.ServiceId,
                        OemResources.Instance.Recorder.ServiceName, SourceType.Recorder, () => PlatformLogDefinitions.ShutdownWebServerFailed, ex.Message);
            }
        }

        /// <summary>
        /// Failures here are only logged as a warning, with no status message and no event log or
        /// system log entry.
        /// </summary>
        private void StopFailoverResponseServer()
        {
            try
            {
                FailoverResponseServer.Stop();
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Logger.LogWarning("Exception during shutdown: Exception:\n{0}", ex);
            }
        }

        /// <summary>
        /// The audio message manager is stopped together with the rule engine, and it is skipped if
        /// RuleEngine.Stop throws.
        /// </summary>
        private void StopRuleEngine()
        {
            OnStatusMessage(Resources.StatusRuleProcessorShutdown);
            try
            {
                RuleEngine.Stop();
                AudioMessageManager.Stop();
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Logger.LogWarning("Exception during shutdown: Exception:\n{0}", ex);
                OnStatusMessage(LogEntryId.ShutdownRecorderRuleProcessorFailed, ex.Message);
                RecorderLogManager.AddEventLogEntry(LogEntryId.ShutdownRecorderRuleProcessorFailed, EventLogEntryType.Error, ex.Message);
                AuditAndSystemLogger.SystemLog(LogLevel.Error, LogEntryId.ShutdownRecorderRuleProcessorFailed, Instance.ServiceId,
                        OemResources.Instance.Recorder.ServiceName, SourceType.Recorder, () => PlatformLogDefinitions.ShutdownRecorderRuleProcessorFailed, ex.Message);
            }
        }

        /// <summary>
        /// Stops the PTZ provider. Failures go to the status message, the event log and the system
        /// log, as with the other components.
        /// </summary>
        private void StopPtzManager()
        {
            OnStatusMessage(Resources.StatusPatrollingControllerShutdown);
            try
            {
                PtzProvider.Stop();
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Logger.LogWarning("Exception during shutdown: Exception:\n{0}", ex);
                OnStatusMessage(LogEntryId.ShutdownPatrollingControllerFailed, ex.Message);
                RecorderLogManager.AddEventLogEntry(LogEntryId.ShutdownPatrollingControllerFailed, EventLogEntryType.Error, ex.Message);
                AuditAndSystemLogger.SystemLog(LogLevel.Error, LogEntryId.ShutdownPatrollingControllerFailed, Instance.ServiceId,
                        OemResources.Instance.Recorder.ServiceName, SourceType.Recorder, () => PlatformLogDefinitions.ShutdownPatrollingControllerFailed, ex.Message);
            }
        }

        /// <summary>
        /// Stops the engine. Drivers and plugins were already closed in StopWebServer, which runs
        /// earlier in Close.
        /// </summary>
        private void StopEngine()
        {
            OnStatusMessage(Resources.StatusEngineShutdown);
            try
            {
                Engine.Stop();
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Logger.LogWarning("Exception during shutdown: Exception:\n{0}", ex);
                OnStatusMessage(LogEntryId.ShutdownEngineFailed, ex.Message);
                RecorderLogManager.AddEventLogEntry(LogEntryId.ShutdownEngineFailed, EventLogEntryType.Error, ex.Message);
                AuditAndSystemLogger.SystemLog(LogLevel.Error, LogEntryId.ShutdownEngineFailed, Instance.ServiceId,
                        OemResources.Instance.Recorder.ServiceName, SourceType.Recorder, () => PlatformLogDefinitions.ShutdownEngineFailed, ex.Message);
            }
        }

        /// <summary>
        /// Stops the EdgeStorageManager singleton and reports failures like the other component
        /// stops.
        /// </summary>
        private void StopEdgeStorageManager()
        {
            OnStatusMessage(Resources.StatusEdgeStorageShutdown);
            try
            {
                EdgeStorageManager.Instance.Stop();
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Logger.LogWarning("Exception during shutdown: Exception:\n{0}", ex);
                OnStatusMessage(LogEntryId.ShutdownEdgeStorageFailed, ex.Message);
                RecorderLogManager.AddEventLogEntry(LogEntryId.ShutdownEdgeStorageFailed, EventLogEntryType.Error, ex.Message);
                AuditAndSystemLogger.SystemLog(LogLevel.Error, LogEntryId.ShutdownEdgeStorageFailed, Instance.ServiceId,
                        OemResources.Instance.Recorder.ServiceName, SourceType.Recorder, () => PlatformLogDefinitions.ShutdownEdgeStorageFailed, ex.Message);
            }
        }

        /// <summary>
        /// Stops the smart search manager. Failures are logged and reported but are not rethrown,
        /// unless they are OutOfMemoryException.
        /// </summary>
        private void StopSmartSearchManager()
        {
            OnStatusMessage(Resources.StatusSmartSearchManagerShutdown);
            try
            {
                SmartSearchManager.Stop();
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Logger.LogWarning("Exception during shutdown: Exception:\n{0}", ex);
                OnStatusMessage(LogEntryId.ShutdownSmartSearchManagerFailed, ex.Message);
                RecorderLogManager.AddEventLogEntry(LogEntryId.ShutdownSmartSearchManagerFailed, EventLogEntryType.Error, ex.Message);
                AuditAndSystemLogger.SystemLog(LogLevel.Error, LogEntryId.ShutdownSmartSearchManagerFailed, Instance.ServiceId,
                        OemResources.Instance.Recorder.ServiceName, SourceType.Recorder, () => PlatformLogDefinitions.ShutdownSmartSearchManagerFailed, ex.Message);
            }
        }

        /// <summary>
        /// Removes the subscription-change handler before stopping the status manager, so changes
        /// raised while it stops are not handled by the recorder.
        /// </summary>
        private void StopStatusManager()
        {
            OnStatusMessage(Resources.StatusStatusManagerShutdown);
            try
            {
                StatusManagerRecorder.EventSubscriptionChanged -= StatusManagerRecorder_EventSubscriptionChanged;
                StatusManagerRecorder.Stop();
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Logger.LogWarning("Exception during shutdown: Exception:\n{0}", ex);
                OnStatusMessage(LogEntryId.ShutdownStatusManagerFailed, ex.Message);
                RecorderLogManager.AddEventLogEntry(LogEntryId.ShutdownStatusManagerFailed, EventLogEntryType.Error, ex.Message);
                AuditAndSystemLogger.SystemLog(LogLevel.Error, LogEntryId.ShutdownStatusManagerFailed, Instance.ServiceId,
                        OemResources.Instance.Recorder.ServiceName, SourceType.Recorder, () => PlatformLogDefinitions.ShutdownStatusManagerFailed, ex.Message);
            }
        }
    }
}
