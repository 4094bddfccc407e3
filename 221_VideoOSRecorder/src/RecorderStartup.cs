/*
 * Runs the recorder's startup steps, one subsystem at a time, mostly as long-running tasks that
 * report progress through OnStatusMessage. When a step fails, most of these methods send the same
 * LogEntryId to the status channel, the event log and the system log, then rethrow the error as
 * RecorderStartupException. WaitAndHandleExceptions waits on a group of such tasks and rethrows
 * one inner exception, chosen by a fixed priority. The media database step opens recording
 * storages and then blocks in WaitForAllRecordingStoragesAvailable until none is left to wait for
 * or the recorder is closing. Only after that does it open archive storages, create tables and
 * start the failover response server.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Logging;
using VideoOS.Database;
using VideoOS.Recorder.ObjectModel;
using VideoOS.Recorder.Properties;
using LogDefinitions = VideoOS.Common.Integration.Properties.LogDefinitions;
using LogLevel = Microsoft.Extensions.Logging.LogLevel;

namespace VideoOS.Recorder
{
    internal partial class Recorder
    {
        /// <summary>
        /// Unlike the other task methods, this one passes CancellationToken.None and
        /// TaskScheduler.Default explicitly. The StartNew overload that takes only
        /// TaskCreationOptions uses the factory's scheduler, which is TaskScheduler.Current. So
        /// this task runs on the default scheduler even when it is started from inside a task on
        /// another scheduler.
        /// </summary>
        private Task StartDriverServicesAsync()
        {
            // LongRunning hints to the default scheduler that the body should get its own thread
            // rather than a thread-pool worker, so a blocking Start call does not occupy the pool.
            return Task.Factory.StartNew(() =>
            {
                try
                {
                    OnStatusMessage(Resources.StatusStartDriverServices);
                    DriverServices.Start();
                    OnStatusMessage(Resources.StatusDriverServicesStarted);
                }
                catch (OutOfMemoryException)
                {
                    // OutOfMemoryException is rethrown as is, without logging or wrapping.
                    // WaitAndHandleExceptions gives it the highest priority when it picks which
                    // failure to surface.
                    throw;
                }
                catch (Exception e)
                {
                    // The failure is reported three times under one LogEntryId: as a status
                    // message, as an Error entry in the event log, and in the system log along
                    // with the service id and service name.
                    OnStatusMessage(LogEntryId.InitializeDriverServicesFailed, new[] { e.Message });
                    RecorderLogManager.AddEventLogEntry(LogEntryId.InitializeDriverServicesFailed, EventLogEntryType.Error, new[] { e.Message });
                    // The log definition text is passed as a delegate, so it is read only if the
                    // system logger calls it.
                    AuditAndSystemLogger.SystemLog(LogLevel.Error, LogEntryId.InitializeDriverServicesFailed, Instance.ServiceId, OemResources.Instance.Recorder.ServiceName, SourceType.Recorder, () => LogDefinitions.InitializeDriverServicesFailed, e.Message);
                    // Wrapping the error keeps the original as the inner exception. It also marks
                    // the failure as already logged, so WaitAndHandleExceptions ranks it above raw
                    // exceptions.
                    throw new RecorderStartupException(e.Message, e);
                }
            }, CancellationToken.None, TaskCreationOptions.LongRunning, TaskScheduler.Default);
        }

        /// <summary>
        /// Starts the driver event listener, with the same reporting and wrapping on failure as the
        /// driver services step.
        /// </summary>
        private Task StartDriverEventListenerAsync()
        {
            return Task.Factory.StartNew(() =>
            {
                try
                {
                    OnStatusMessage(Resources.StatusStartDriverEventListener);
                    // When DriverEventListener is null, nothing is started. Both status messages
                    // are still sent, so the step reports success.
                    if (DriverEventListener != null)
                    {
                        DriverEventListener.Start();
                    }
                    OnStatusMessage(Resources.StatusDriverEventListenerStarted);
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    OnStatusMessage(LogEntryId.InitializeDriverEventListenerFailed, new[] { e.Message });
                    RecorderLogManager.AddEventLogEntry(LogEntryId.InitializeDriverEventListenerFailed, EventLogEntryType.Error, new[] { e.Message });
                    AuditAndSystemLogger.SystemLog(LogLevel.Error, LogEntryId.InitializeDriverEventListenerFailed, Instance.ServiceId, OemResources.Instance.Recorder.ServiceName, SourceType.Recorder, () => LogDefinitions.InitializeDriverEventListenerFailed, e.Message);
                    throw new RecorderStartupException(e.Message, e);
                }
            }, TaskCreationOptions.LongRunning);
        }

        /// <summary>
        /// Starts the smart search manager; a failure is logged under
        /// InitializeSmartSearchManagerFailed and wrapped.
        /// </summary>
        private Task StartSmartSearchManagerAsync()
        {
            return Task.Factory.StartNew(() =>
            {
                try
                {
                    OnStatusMessage(Resources.StatusStartSmartSearchManager);
                    SmartSearchManager.Start();
                    OnStatusMessage(Resources.StatusSmartSearchManagerStarted);
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    OnStatusMessage(LogEntryId.InitializeSmartSearchManagerFailed, new[] { e.Message });
                    RecorderLogManager.AddEventLogEntry(LogEntryId.InitializeSmartSearchManagerFailed, EventLogEntryType.Error, new[] { e.Message });
                    AuditAndSystemLogger.SystemLog(LogLevel.Error, LogEntryId.InitializeSmartSearchManagerFailed, Instance.ServiceId, OemResources.Instance.Recorder.ServiceName, SourceType.Recorder, () => LogDefinitions.InitializeSmartSearchManagerFailed, e.Message);
                    throw new RecorderStartupException(e.Message, e);
                }
            }, TaskCreationOptions.LongRunning);
        }

        /// <summary>
        /// Hooks up the status manager and starts it; a failure is logged under
        /// InitializeStatusManagerFailed and wrapped.
        /// </summary>
        private Task StartStatusManagerAsync()
        {
            return Task.Factory.StartNew(() =>
            {
                try
                {
                    OnStatusMessage(Resources.StatusStartStatusManager);
                    // The handler is attached before Start, so any EventSubscriptionChanged raised
                    // while Start runs reaches it. Calling this method a second time would attach
                    // the handler twice.
                    StatusManagerRecorder.EventSubscriptionChanged += StatusManagerRecorder_EventSubscriptionChanged;
                    StatusManagerRecorder.Start();
                    OnStatusMessage(Resources.StatusStatusManagerStarted);
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    OnStatusMessage(LogEntryId.InitializeStatusManagerFailed, new[] { e.Message });
                    RecorderLogManager.AddEventLogEntry(LogEntryId.InitializeStatusManagerFailed, EventLogEntryType.Error, new[] { e.Message });
                    AuditAndSystemLogger.SystemLog(LogLevel.Error, LogEntryId.InitializeStatusManagerFailed, Instance.ServiceId, OemResources.Instance.Recorder.ServiceName, SourceType.Recorder, () => LogDefinitions.InitializeStatusManagerFailed, e.Message);
                    throw new RecorderStartupException(e.Message, e);
                }
            }, TaskCreationOptions.LongRunning);
        }

        /// <summary>
        /// Configures and starts PTZ handling. The status messages and the LogEntryId use the
        /// patrolling controller names.
        /// </summary>
        private Task StartPtzManagerAsync()
        {
            return Task.Factory.StartNew(() =>
            {
                try
                {
                    OnStatusMessage(Resources.StatusStartPatrollingController);
                    // The PTZ manager receives its configuration before PtzProvider starts. The
                    // plugin factory gets the extension callback only after Start returns, so a
                    // failing Start leaves the callback unset.
                    ConfigurationDatasetHolder.ApplyPtzManagerConfiguration();
                    PtzProvider.Start();
                    Engine.PluginFactory.SetPtzExtensionCallback(PtzExtensionCallback);
                    OnStatusMessage(Resources.StatusPatrollingControllerStarted);
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    OnStatusMessage(LogEntryId.InitializePatrollingControllerFailed, new[] { e.Message });
                    RecorderLogManager.AddEventLogEntry(LogEntryId.InitializePatrollingControllerFailed, EventLogEntryType.Error, new[] { e.Message });
                    AuditAndSystemLogger.SystemLog(LogLevel.Error, LogEntryId.InitializePatrollingControllerFailed, Instance.ServiceId, OemResources.Instance.Recorder.ServiceName, SourceType.Recorder, () => LogDefinitions.InitializePatrollingControllerFailed, e.Message);
                    throw new RecorderStartupException(e.Message, e);
                }
            }, TaskCreationOptions.LongRunning);
        }

        /// <summary>
        /// Applies the engine configuration and then the log manager configuration from
        /// ConfigurationDatasetHolder. A failure is logged under
        /// InitializeRecorderApplyConfigurationFailed.
        /// </summary>
        private Task ApplyEngineConfigurationAsync()
        {
            return Task.Factory.StartNew(() =>
            {
                try
                {
                    OnStatusMessage(Resources.StatusStartApplyConfiguration);
                    var configurationApplied = ConfigurationDatasetHolder.ApplyEngineConfiguration();
                    // A false result is not an error. It only adds a "no configuration to apply"
                    // status message, and the log manager configuration is still applied.
                    if (!configurationApplied) OnStatusMessage(Resources.StatusNoConfigurationToApply);
                    ConfigurationDatasetHolder.ApplyLogManagerConfiguration();
                    OnStatusMessage(Resources.StatusConfigurationApplied);
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    OnStatusMessage(LogEntryId.InitializeRecorderApplyConfigurationFailed, new[] { e.Message });
                    RecorderLogManager.AddEventLogEntry(LogEntryId.InitializeRecorderApplyConfigurationFailed, EventLogEntryType.Error, new[] { e.Message });
                    AuditAndSystemLogger.SystemLog(LogLevel.Error, LogEntryId.InitializeRecorderApplyConfigurationFailed, Instance.ServiceId, OemResources.Instance.Recorder.ServiceName, SourceType.Recorder, () => LogDefinitions.InitializeRecorderApplyConfigurationFailed, e.Message);
                    throw new RecorderStartupException(e.Message, e);
                }
            }, TaskCreationOptions.LongRunning);
        }

        /// <summary>
        /// Applies the audio message manager configuration. A failure is logged under
        /// InitializeAudioMessageManagerFailed and wrapped.
        /// </summary>
        private Task ApplyAudioMessageManagerConfigurationAsync()
        {
            return Task.Factory.StartNew(() =>
            {
                try
                {
                    OnStatusMessage(Resources.StatusStartConfigureAudioMessageManager);
                    ConfigurationDatasetHolder.ApplyAudioMessageManagerConfiguration();
                    OnStatusMessage(Resources.StatusAudioMessageManagerConfigured);
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    OnStatusMessage(LogEntryId.InitializeAudioMessageManagerFailed, new[] { e.Message });
                    RecorderLogManager.AddEventLogEntry(LogEntryId.InitializeAudioMessageManagerFailed, EventLogEntryType.Error, new[] { e.Message });
                    AuditAndSystemLogger.SystemLog(LogLevel.Error, LogEntryId.InitializeAudioMessageManagerFailed, Instance.ServiceId, OemResources.Instance.Recorder.ServiceName, SourceType.Recorder, () => LogDefinitions.InitializeAudioMessageManagerFailed, e.Message);
                    throw new RecorderStartupException(e.Message, e);
                }
            }, TaskCreationOptions.LongRunning);
        }

        /// <summary>
        /// Configures the media database and brings storages online. Only the configuration part
        /// sits inside the try block. Errors from opening storages, creating tables or starting the
        /// failover response server leave the task unlogged and unwrapped, except a closing
        /// recorder, which surfaces as RecorderStartupInterruptedException.
        /// </summary>
        private Task ApplyMediaDbAndStartFailoverAsync()
        {
            return Task.Factory.StartNew(() =>
            {
                try
                {
                    OnStatusMessage(Resources.StatusStartConfigureMediaDb, true);
                    // The signing certificate is applied to MediaDbManager before any media
                    // database configuration or storage opening in this method.
                    var signingCertificate = ConfigurationDatasetHolder.QueryDatabaseSigningCertificate();
                    MediaDbManager.ApplySigningCertificate(signingCertificate);
                    // A normal install applies the media database configuration and evidence
                    // locks. A server installed as failover applies only the failover media
                    // database configuration and no evidence locks.
                    if (!RecorderConfig.Instance.FailoverServer.InstalledAsFailoverServer)
                    {
                        ConfigurationDatasetHolder.ApplyMediaDbConfiguration();
                        ConfigurationDatasetHolder.ApplyEvidenceLocks();
                    }
                    else
                    {
                        ConfigurationDatasetHolder.ApplyFailoverMediaDbConfiguration();
                    }

                    // The current status is sent once configuration is applied, before any storage
                    // is opened below.
                    _recorderStatus.SendCurrentStatus();
                    OnStatusMessage(Resources.StatusMediaDbConfigured);
                }
                catch (RecorderStartupException)
                {
                    // A RecorderStartupException raised by the calls above passes through
                    // unchanged, so it is not logged again or wrapped a second time.
                    throw;
                }
                catch (DatabaseException e)
                {
                    // DatabaseException is caught ahead of the general clause, because catch
                    // clauses are tested in order. It is reported as InitializeMediaDbFailed and
                    // wrapped.
                    OnStatusMessage(LogEntryId.InitializeMediaDbFailed, new[] { e.Message });
                    RecorderLogManager.AddEventLogEntry(LogEntryId.InitializeMediaDbFailed, EventLogEntryType.Error, new[] { e.Message });
                    AuditAndSystemLogger.SystemLog(LogLevel.Error, LogEntryId.InitializeMediaDbFailed, Instance.ServiceId, OemResources.Instance.Recorder.ServiceName, SourceType.Recorder, () => LogDefinitions.InitializeMediaDbFailed, e.Message);
                    throw new RecorderStartupException(e.Message, e);
                }
                catch (Exception e)
                {
                    // Every other exception, OutOfMemoryException included, is reported as
                    // InitializeMediaDbConfigureFailed and then rethrown with its own type rather
                    // than wrapped.
                    OnStatusMessage(LogEntryId.InitializeMediaDbConfigureFailed, new[] { e.Message });
                    RecorderLogManager.AddEventLogEntry(LogEntryId.InitializeMediaDbConfigureFailed, EventLogEntryType.Error, new[] { e.Message });
                    AuditAndSystemLogger.SystemLog(LogLevel.Error, LogEntryId.InitializeMediaDbConfigureFailed, Instance.ServiceId, OemResources.Instance.Recorder.ServiceName, SourceType.Recorder, () => LogDefinitions.InitializeMediaDbConfigureFailed, e.Message);
                    throw;
                }

                foreach (RecordingStorage recordingStorage in MediaDbManager.RecordingStorages)
                {
                    // On a normal install every recording storage is opened. On a failover
                    // install, only storages whose StorageState is still Initial are opened. Each
                    // opened storage first gets SetStorageState(Initial, Adding) and is then
                    // opened with OpenDatabase(true).
                    if (!RecorderConfig.Instance.FailoverServer.InstalledAsFailoverServer || recordingStorage.StorageState == StorageState.Initial)
                    {
                        recordingStorage.SetStorageState(StorageState.Initial, StorageState.Adding);
                        recordingStorage.OpenDatabase(true);
                    }
                }

                // The wait returns false only when the recorder is closing. That case becomes
                // RecorderStartupInterruptedException, which WaitAndHandleExceptions ranks above
                // RecorderStartupException.
                if (!WaitForAllRecordingStoragesAvailable())
                {
                    throw new RecorderStartupInterruptedException("The recorder was interrupted during startup.");
                }

                // Archive storages are handled only after all recording storages are available. A
                // mounted archive is opened like a recording storage. An unmounted archive is only
                // given SetStorageState(InitialArchiveUnmounted, ArchiveUnmounted) and is not
                // opened.
                foreach (var archiveStorage in MediaDbManager.ArchiveStorages)
                {
                    if (archiveStorage.IsMounted)
                    {
                        archiveStorage.SetStorageState(StorageState.Initial, StorageState.Adding);
                        archiveStorage.OpenDatabase(true);
                    }
                    else
                    {
                        archiveStorage.SetStorageState(StorageState.InitialArchiveUnmounted, StorageState.ArchiveUnmounted);
                    }
                }

                // This checks ServiceType, while the surrounding branches check
                // InstalledAsFailoverServer. The two settings are read separately here.
                if (RecorderConfig.Instance.ServiceType != RecordingServerServiceType.FailoverServer)
                {
                    CreateTablesAndApplyTableDistribution();
                }

                if (!RecorderConfig.Instance.FailoverServer.InstalledAsFailoverServer)
                {
                    // The UDP port from the configuration dataset is copied into RecorderConfig
                    // when it differs. This happens before FailoverResponseServer.Start receives
                    // RecorderConfig.Instance, so the server sees the updated port.
                    if (ConfigurationDatasetHolder.GetRecorderFailoverUdpPort() != RecorderConfig.Instance.FailoverServer.Port)
                    {
                        RecorderConfig.Instance.FailoverServer.Port = ConfigurationDatasetHolder.GetRecorderFailoverUdpPort();
                    }
                    FailoverResponseServer.Start(RecorderConfig.Instance, this);
                }
            }, TaskCreationOptions.LongRunning);
        }

        /// <summary>
        /// Sends one status message per offline storage, naming the storage and its path. An empty
        /// sequence sends nothing.
        /// </summary>
        private void LogRecordingStorageNotYetAvailable(IEnumerable<OfflineStorageInfo> offlineStorageInfos)
        {
            foreach (var offlineStorageInfo in offlineStorageInfos)
            {
                // OpenAttempted separates two cases: a storage whose open was tried and failed
                // gets the "cannot be added" message, and one not tried yet gets "not yet added".
                if (offlineStorageInfo.OpenAttempted)
                {
                    OnStatusMessage(Resources.StatusStorageCannotBeAdded, offlineStorageInfo.Name, offlineStorageInfo.Path);
                }
                else
                {
                    OnStatusMessage(Resources.StatusStorageNotYetAdded, offlineStorageInfo.Name, offlineStorageInfo.Path);
                }
            }
        }

        /// <summary>
        /// Polls MediaDbManager until no recording storage is left to wait for, which returns true,
        /// or until IsClosing is set, which returns false. There is no timeout, so a storage that
        /// never comes online keeps startup here until shutdown.
        /// </summary>
        private bool WaitForAllRecordingStoragesAvailable()
        {
            // The counter counts loop passes, not elapsed seconds. Each pass waits up to two
            // seconds.
            int seconds = 0;
            while (true)
            {
                if (IsClosing)
                {
                    return false;
                }

                var offlineStorageInfo = MediaDbManager.FindRecordingStoragesToWaitFor();
                // An empty result ends the wait at once, so when every storage is already
                // available there is no delay and no logging.
                if (!offlineStorageInfo.Any())
                {
                    return true;
                }
                seconds++;
                // Logging happens on the fifth pass and then on every ninetieth. Traced: pass 5
                // follows four waits of about two seconds each, so about 8 s. Pass 90 comes at
                // about 178 s, pass 180 at about 358 s, and so on.
                if (seconds == 5 || seconds % 90 == 0)
                {
                    LogRecordingStorageNotYetAvailable(offlineStorageInfo);
                }
                // A signalled ClosingEvent ends the wait early. The next pass then checks
                // IsClosing first, before querying the storages again.
                ClosingEvent.WaitOne(TimeSpan.FromSeconds(2));
            }
        }

        /// <summary>
        /// Task.WaitAll returns only after every task has finished, and then throws one
        /// AggregateException holding all failures. This method turns that into a single exception,
        /// and an empty array returns at once. Example: if one task threw RecorderStartupException
        /// and another RecorderStartupInterruptedException, the interrupted one is rethrown.
        /// </summary>
        private static void WaitAndHandleExceptions(params Task[] tasks)
        {
            try
            {
                Task.WaitAll(tasks);
            }
            catch (AggregateException ex)
            {
                // Priority order: OutOfMemoryException first, then
                // RecorderStartupInterruptedException, then RecorderStartupException. Each is
                // thrown through PrepareForRethrow rather than as the AggregateException.
                OutOfMemoryException oomException = ex.InnerExceptions.OfType<OutOfMemoryException>().FirstOrDefault();
                if (oomException != null)
                {
                    throw oomException.PrepareForRethrow();
                }

                RecorderStartupInterruptedException firstInterruptedException = ex.InnerExceptions.OfType<RecorderStartupInterruptedException>().FirstOrDefault();
                if (firstInterruptedException != null)
                {
                    throw firstInterruptedException.PrepareForRethrow();
                }

                RecorderStartupException firstRecorderStartupException = ex.InnerExceptions.OfType<RecorderStartupException>().FirstOrDefault();
                if (firstRecorderStartupException != null)
                {
                    throw firstRecorderStartupException.PrepareForRethrow();
                }

                // If no inner exception matches the preferred types, the first one
                // (InnerException, falling back to InnerExceptions.First) is rethrown. The caller
                // then sees the original type rather than AggregateException.
                Exception firstException = ex.InnerException ?? ex.InnerExceptions.First();
                if (firstException != null)
                {
                    throw firstException.PrepareForRethrow();
                }
            }
        }

        /// <summary>
        /// Purges the recorder file storage data folder. It is the only step here that tolerates
        /// failure: anything except OutOfMemoryException is logged with the root directory, and the
        /// task completes normally.
        /// </summary>
        private Task InitializeFileStorageAsync()
        {
            return Task.Factory.StartNew(() =>
            {
                try
                {
                    RecorderFileStorage.PurgeDataFolder();
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    Logger.LogError("Failed to purge the RecorderFileStorage folder. Error: {0}; Path: {1}", e.Message, RecorderFileStorage.RootDirectory);
                }
            }, TaskCreationOptions.LongRunning);
        }


        /// <summary>
        /// Scans for drivers and plugins through Engine. Only a start message is sent, and a
        /// failure is logged under InitializeDriverScanFailed and wrapped.
        /// </summary>
        private Task ScanForDriversAndPluginsAsync()
        {
            return Task.Factory.StartNew(() =>
            {
                try
                {
                    OnStatusMessage(Resources.StatusStartDriverScan);
                    Engine.ScanForDriversAndPlugins();
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    OnStatusMessage(LogEntryId.InitializeDriverScanFailed, new[] { e.Message });
                    RecorderLogManager.AddEventLogEntry(LogEntryId.InitializeDriverScanFailed, EventLogEntryType.Error, new[] { e.Message });
                    AuditAndSystemLogger.SystemLog(LogLevel.Error, LogEntryId.InitializeDriverScanFailed, Instance.ServiceId, OemResources.Instance.Recorder.ServiceName, SourceType.Recorder, () => LogDefinitions.InitializeDriverScanFailed, e.Message);
                    throw new RecorderStartupException(e.Message, e);
                }
            }, TaskCreationOptions.LongRunning);
        }
        /// <summary>
        /// Runs InitializeCommandProcessorRegistrations on a long-running task, with the same
        /// reporting and wrapping as the other steps.
        /// </summary>
        private Task InitializeCommandProcessorRegistrationsAsync()
        {
            return Task.Factory.StartNew(() =>
            {
                try
                {
                    OnStatusMessage(Resources.StatusStartCommandProcessor);
                    InitializeCommandProcessorRegistrations();
                    OnStatusMessage(Resources.StatusCommandProcessorStarted);
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    OnStatusMessage(LogEntryId.InitializeRecorderCommandProcessorFailed, new[] { e.Message });
                    RecorderLogManager.AddEventLogEntry(LogEntryId.InitializeRecorderCommandProcessorFailed, EventLogEntryType.Error, new[] { e.Message });
                    AuditAndSystemLogger.SystemLog(LogLevel.Error, LogEntryId.InitializeRecorderCommandProcessorFailed, Instance.ServiceId, OemResources.Instance.Recorder.ServiceName, SourceType.Recorder, () => LogDefinitions.InitializeRecorderCommandProcessorFailed, e.Message);
                    throw new RecorderStartupException(e.Message, e);
                }
            }, TaskCreationOptions.LongRunning);
        }

        /// <summary>
        /// Runs InitializeRuleEngineActionRegistrations on a long-running task. A failure is
        /// reported as InitializeRecorderRuleProcessorInitializeFailed.
        /// </summary>
        private Task InitializeRuleEngineActionRegistrationsAsync()
        {
            return Task.Factory.StartNew(() =>
            {
                try
                {
                    OnStatusMessage(Resources.StatusStartInitializeRuleProcessor);
                    InitializeRuleEngineActionRegistrations();
                    OnStatusMessage(Resources.StatusRuleProcessorInitialized);
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    OnStatusMessage(LogEntryId.InitializeRecorderRuleProcessorInitializeFailed, new[] { e.Message });
                    RecorderLogManager.AddEventLogEntry(LogEntryId.InitializeRecorderRuleProcessorInitializeFailed, EventLogEntryType.Error, new[] { e.Message });
                    AuditAndSystemLogger.SystemLog(LogLevel.Error, LogEntryId.InitializeRecorderRuleProcessorInitializeFailed, Instance.ServiceId, OemResources.Instance.Recorder.ServiceName, SourceType.Recorder, () => LogDefinitions.InitializeRecorderRuleProcessorInitializeFailed, e.Message);
                    throw new RecorderStartupException(e.Message, e);
                }
            }, TaskCreationOptions.LongRunning);
        }

        private Task InitializeCommManagerAsync()
        {
            return Task.Factory.StartNew(() =>
            {
                try
                {
                    OnStatusMessage(Resources.StatusStartServerCommunication);
                    // The communication manager is initialized before the token handler receives
                    // it as its token request callback. The relaxed token check flag is copied
                    // from the web server configuration just before that.
                    Instance.CommunicationManager.Initialize();
                    Instance.SecurityProvider.TokenHandler.RelaxedTokenCheck = RecorderConfig.Instance.WebServer.UseRelaxedTokenCheck;
                    Instance.SecurityProvider.TokenHandler.SetTokenRequestCallback(Instance.CommunicationManager);
                    OnStatusMessage(Resources.StatusServerCommunicationStarted);
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    OnStatusMessage(LogEntryId.InitializeServerCommunicationFailed, new[] { e.Message });
                    RecorderLogManager.AddEventLogEntry(LogEntryId.InitializeServerCommunicationFailed, EventLogEntryType.Error, new[] { e.Message });
                    AuditAndSystemLogger.SystemLog(LogLevel.Error, LogEntryId.InitializeServerCommunicationFailed, Instance.ServiceId, OemResources.Instance.Recorder.ServiceName, SourceType.Recorder, () => LogDefinitions.InitializeServerCommunicationFailed, e.Message);
                    throw new RecorderStartupException(e.Message, e);
                }
            }, TaskCreationOptions.LongRunning);
        }

        /// <summary>
        /// Starts the media database manager. Its catch order differs from the other steps:
        /// DatabaseException is wrapped, OutOfMemoryException passes through untouched, and any
        /// other exception is logged under the same InitializeMediaDbFailed id and rethrown
        /// unwrapped.
        /// </summary>
        private Task InitializeMediaDbManagerAsync()
        {
            return Task.Factory.StartNew(() =>
            {
                try
                {
                    // The repair and archiving handlers are attached to _mediaDbEventProcessor
                    // before MediaDbManager.Initialize runs.
                    _mediaDbEventProcessor.DatabaseRepairStart += MediaDbEventProcessor_DatabaseRepairStart;
                    _mediaDbEventProcessor.DatabaseRepairEnd += MediaDbEventProcessor_DatabaseRepairEnd;
                    _mediaDbEventProcessor.ArchivingChanged += MediaDbEventProcessor_ArchivingChanged;
                    OnStatusMessage(Resources.StatusStartInitializeMediaDb, true);
                    MediaDbManager.Initialize();
                    // The availability and database event handlers are attached after Initialize
                    // but before Start, so events raised during Start reach them.
                    MediaDbManager.StorageAvailabilityChanged += MediaDbManager_StorageAvailabilityChanged;
                    MediaDbManager.OverallStorageAvailabilityChanged += MediaDbManager_OverallStorageAvailabilityChanged;
                    MediaDbManager.DatabaseEventReceived += MediaDbManager_DatabaseEventReceived;
                    MediaDbManager.Start();
                    if (RecorderConfig.Instance.FailoverServer.InstalledAsFailoverServer)
                    {
                        // Only a server installed as failover loads or cleans its banks, and it
                        // does so after MediaDbManager.Start has returned.
                        FailoverLoadOrCleanupBanks();
                    }
                    OnStatusMessage(Resources.StatusMediaDbInitialized);
                }
                catch (DatabaseException e)
                {
                    OnStatusMessage(LogEntryId.InitializeMediaDbFailed, new[] { e.Message });
                    RecorderLogManager.AddEventLogEntry(LogEntryId.InitializeMediaDbFailed, EventLogEntryType.Error, new[] { e.Message });
                    AuditAndSystemLogger.SystemLog(LogLevel.Error, LogEntryId.InitializeMediaDbFailed, Instance.ServiceId, OemResources.Instance.Recorder.ServiceName, SourceType.Recorder, () => LogDefinitions.InitializeMediaDbFailed, e.Message);
                    throw new RecorderStartupException(e.Message, e);
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    OnStatusMessage(LogEntryId.InitializeMediaDbFailed, new[] { e.Message });
                    RecorderLogManager.AddEventLogEntry(LogEntryId.InitializeMediaDbFailed, EventLogEntryType.Error, new[] { e.Message });
                    AuditAndSystemLogger.SystemLog(LogLevel.Error, LogEntryId.InitializeMediaDbFailed, Instance.ServiceId, OemResources.Instance.Recorder.ServiceName, SourceType.Recorder, () => LogDefinitions.InitializeMediaDbFailed, e.Message);
                    throw;
                }
            }, TaskCreationOptions.LongRunning);
        }
    }
}
