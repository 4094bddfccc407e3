/*
 * Part of the Recorder class that wires up its reactions to outside activity. It registers a
 * handler and executor type for each command type, and a timer callback keeps the configuration in
 * step with the management server. It turns storage availability changes into system log entries,
 * rule-engine trigger events, recorder status flags and status messages. It also raises the
 * recorder's own events: deleted, shutdown request, configuration changed and status message.
 * Shared state is mostly reached through singletons such as Instance.CommunicationManager,
 * ConfigurationDatasetHolder and RecorderEnvironment.Instance, plus the fields
 * _configurationFromServerOk, _configurationToServerOk and _recorderStatus.
 */
using System;
using System.Collections.Concurrent;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http.Headers;
using System.Net.NetworkInformation;
using System.Reactive.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Timers;
using IdentityModel.Tokens;
using Microsoft.Extensions.Logging;
using VideoOS.ConfigurationAPI;
using VideoOS.Common.Configuration;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Definition;
using VideoOS.Common.Integration.Definition.DeviceTypes;
using VideoOS.Common.Integration.Logging;
using VideoOS.Common.Integration.Properties;
using VideoOS.Common.Integration.WebApi.Models.Server;
using VideoOS.Common.Integration.WrapperFactory;
using VideoOS.Common.ServerLog;
using VideoOS.Common.SharedTimeProfile;
using VideoOS.IdentityProvider;
using VideoOS.IdentityProvider.Client;
using VideoOS.IO.Drivers;
using VideoOS.IO.ManagedWrapperTypes;
using VideoOS.LogFilter;
using VideoOS.Recorder.Adapters;
using VideoOS.Recorder.Authorization;
using VideoOS.Recorder.Command;
using VideoOS.Recorder.Compatibility;
using VideoOS.Recorder.ObjectModel;
using VideoOS.Recorder.Services;
using VideoOS.Recorder.Services.URI;
using VideoOS.Recorder.WebService.Shared;
using VideoOS.Recorder.WebService.Shared.ControllerAuthorization;
using VideoOS.Rules.Interfaces;
using VideoOS.Rules.Interfaces.Action.ManagementServer;
using VideoOS.Utilities.NetIPAddress;
using VideoOS.Utilities.Offline;
using VideoOS.Utilities.SupportedClientVersium;
using System.Security.Principal;
using VMSSecurity;
using LogLevel = Microsoft.Extensions.Logging.LogLevel;

namespace VideoOS.Recorder
{
    internal partial class Recorder : IRecorder, IRuleActionDataProvider, ISecretRecorderRuleActionDataProvider, IRecorderInfo
    {
        /// <summary>
        /// Refine Driver numbers after loading
        /// </summary>
        private void RefineDriverNumbers()
        {
            // Collects every loaded driver reference whose Number equals 50000 and turns each into
            // a DriverModel with its hardware driver id and current number. If no driver matches,
            // the array is empty.
            var request = new DriverListModel()
            {
                Drivers = Engine.DriverFactory.Drivers.DriverReferences
                    .Where(x => x.Number == 50000)
                    .Select(x => new DriverModel()
                    {
                        DriverId = x.IDHardwareDriver,
                        DriverNumber = x.Number
                    }).ToArray()
            };

            // The server call is made only when at least one driver matched, so a normal load with
            // no such drivers causes no round trip.
            if (request.Drivers.Any())
            {
                // The server gets the list and answers with its own result. That answer, not the
                // request, is applied to the local driver factory, so local numbers follow
                // whatever the server decided.
                var ret = Instance.CommunicationManager.UpdateDriverNumbers(request);

                Engine.DriverFactory.UpdateDriverNumbers(ret);
            }
        }

        /// <summary>
        /// The timer state argument is ignored. Every tick simply runs the same synchronisation
        /// routine.
        /// </summary>
        private void ConfigCheckTimerCallback(object state)
        {
            TryUpdateConfiguration();
        }

        private void TryUpdateConfiguration()
        {
            // The lock serialises runs, so two overlapping ticks or any other caller of this
            // method never check or send configuration at the same time.
            lock (syncTryUpdateConfiguration)
            {
                try
                {
                    // While the attach state is not OK, the call does nothing at all. Nothing is
                    // queued; the next call checks again.
                    if (Instance.CommunicationManager.AttachStateOk)
                    {
                        // The current value of _configurationFromServerOk is passed in together
                        // with 0. The upload check below reads that flag only after this call
                        // returns.
                        CheckAndUpdateConfig(_configurationFromServerOk, 0);

                        // Local configuration is sent only after the server's configuration has
                        // been accepted and only while the upload is still marked as not done.
                        // Each call therefore tries again until _configurationToServerOk becomes
                        // true.
                        if (_configurationFromServerOk && !_configurationToServerOk)
                        {
                            SendConfigToServer();
                        }
                    }
                }
                catch (OutOfMemoryException)
                {
                    // OutOfMemoryException is rethrown so that the general catch below does not
                    // swallow it.
                    throw;
                }
                catch (Exception ex)
                {
                    // Any other failure is logged and swallowed, so it never leaves the callback.
                    // The next call just repeats the whole check.
                    Logger.LogError("Failed to syncronize configuration with Management Server. Exception: {0}", ex);
                }
            }
        }

        /// <summary>
        /// Delete cached configuration and information.
        /// </summary>
        public void Delete()
        {
            // Clears the cached configuration dataset, then the cached security dataset, and then
            // removes the cached log file if it exists.
            ConfigurationDatasetHolder.DeleteConfigurationDatasetCache();
            SecurityProvider.DeleteSecurityDatasetCache();
            // Only IOException from the log file removal is caught. Other exceptions from
            // File.Exists or File.Delete, such as UnauthorizedAccessException, reach the caller
            // after both dataset caches have already been deleted.
            try
            {
                if (File.Exists(RecorderConfig.Instance.Files.LogsCachePath))
                    File.Delete(RecorderConfig.Instance.Files.LogsCachePath);
            }
            catch (IOException)
            {
                // sharing violation of file in use
            }
        }
        

        /// <summary>
        /// Maps each command type to one handler instance and an ExecutorType: Normal, ThreadPool
        /// or Direct. Handlers get this recorder, RecorderEnvironment.Instance, the rule engine,
        /// the driver manager or nothing, as their constructors need.
        /// </summary>
        private void InitializeCommandProcessorRegistrations()
        {
            // The logger adapter is assigned before the first Register call, so it is already in
            // place while the handlers are registered.
            CommandProcessor.Logger = new VideoOS.Utilities.Telemetry.LegacyILogAdapter(Logger);
            CommandProcessor.Register(typeof(RecorderAttachCommand), new RecorderAttachCommandHandler(this), ExecutorType.Normal);
            // Rule configuration goes straight to the RuleEngine instance and runs on the thread
            // pool.
            CommandProcessor.Register(typeof(ConfigureRulesCommand), new ConfigureRulesCommandHandler(RuleEngine), ExecutorType.ThreadPool);
            // Bulk custom events and rule action execution (below) are the only registrations that
            // use ExecutorType.Direct.
            CommandProcessor.Register(typeof(TriggerCustomEventBulkCommand), new TriggerCustomEventBulkCommandHandler(this), ExecutorType.Direct);
            CommandProcessor.Register(typeof(DatabaseOperationCommand), new DatabaseOperationCommandHandler(RecorderEnvironment.Instance), ExecutorType.Normal);
            CommandProcessor.Register(typeof(HardwareScanCommand), new HardwareScanCommandHandler(RecorderEnvironment.Instance), ExecutorType.Normal);
            CommandProcessor.Register(typeof(HardwareSetupInformationCommand), new HardwareSetupInformationCommandHandler(RecorderEnvironment.Instance), ExecutorType.Normal);
            CommandProcessor.Register(typeof(SynchronizeDevicePresetsCommand), new SynchronizeDevicePresetsCommandHandler(RecorderEnvironment.Instance), ExecutorType.Normal);
            CommandProcessor.Register(typeof(TriggerEventAsGlobalCommand), new TriggerEventAsGlobalCommandHandler(this), ExecutorType.Normal);
            CommandProcessor.Register(typeof(ServerFileSystemOperationCommand), new ServerFileSystemOperationCommandHandler(), ExecutorType.ThreadPool);
            CommandProcessor.Register(typeof(ActivateArchivingCommand), new ActivateArchivingCommandHandler(), ExecutorType.ThreadPool);
            CommandProcessor.Register(typeof(GetAbsolutePtzPositionCommand), new GetAbsolutePtzPositionCommandHandler(RecorderEnvironment.Instance), ExecutorType.Normal);
            CommandProcessor.Register(typeof(PrepareMoveHardwareCommand), new PrepareMoveHardwareCommandHandler(RecorderEnvironment.Instance, Logger), ExecutorType.Normal);
            CommandProcessor.Register(typeof(PtzReleaseSessionCommand), new PtzReleaseSessionCommandHandler(RecorderEnvironment.Instance), ExecutorType.Normal);
            CommandProcessor.Register(typeof(PtzStopSessionCommand), new PtzStopSessionCommandHandler(RecorderEnvironment.Instance), ExecutorType.Normal);
            CommandProcessor.Register(typeof(PtzReserveSessionCommand), new PtzReserveSessionCommandHandler(RecorderEnvironment.Instance), ExecutorType.Normal);
            CommandProcessor.Register(typeof(ChangeHardwarePasswordCommand), new ChangeHardwarePasswordCommandHandler(RecorderEnvironment.Instance), ExecutorType.Normal);
            CommandProcessor.Register(typeof(SetHardwareNetworkSettingsCommand), new SetHardwareNetworkSettingsCommandHandler(RecorderEnvironment.Instance), ExecutorType.Normal);
            CommandProcessor.Register(typeof(GetHardwareNetworkSettingsCommand), new GetHardwareNetworkSettingsCommandHandler(RecorderEnvironment.Instance), ExecutorType.Normal);
            CommandProcessor.Register(typeof(GetHardwareUsersCommand), new GetHardwareUsersCommandHandler(RecorderEnvironment.Instance), ExecutorType.Normal);
            CommandProcessor.Register(typeof(DeleteHardwareUserCommand), new DeleteHardwareUserCommandHandler(RecorderEnvironment.Instance), ExecutorType.Normal);
            CommandProcessor.Register(typeof(PingDeviceCommand), new PingDeviceCommandHandler(RecorderEnvironment.Instance), ExecutorType.Normal);
            CommandProcessor.Register(typeof(AddHardwareUserCommand), new AddHardwareUserCommandHandler(RecorderEnvironment.Instance), ExecutorType.Normal);
            CommandProcessor.Register(typeof(QueryDeviceEvidenceLockSizesCommand), new QueryDeviceEvidenceLockSizesCommandHandler(RecorderEnvironment.Instance), ExecutorType.ThreadPool);
            CommandProcessor.Register(typeof(EvidenceLockOnOldRecorderCommand2), new EvidenceLockOnOldRecorderCommandHandler(RecorderEnvironment.Instance), ExecutorType.ThreadPool);
            CommandProcessor.Register(typeof(SetupInitialHardwareUserCommand), new SetupInitialHardwareUserCommandHandler(RecorderEnvironment.Instance), ExecutorType.Normal);
            CommandProcessor.Register(typeof(FirmwareUpgradeCommand), new FirmwareUpgradeCommandHandler(RecorderEnvironment.Instance), ExecutorType.ThreadPool);
            CommandProcessor.Register(typeof(FileUploadCommand), new FileUploadCommandHandler(RecorderEnvironment.Instance), ExecutorType.ThreadPool);
            CommandProcessor.Register(typeof(CheckFilePresentOnRecorderCommand), new CheckFilePresentOnRecorderCommandHandler(RecorderEnvironment.Instance), ExecutorType.ThreadPool);
            CommandProcessor.Register(typeof(CheckExternalRecorderRegistrationCommand), new CheckExternalRecorderRegistrationCommandHandler(RecorderEnvironment.Instance), ExecutorType.ThreadPool);
            CommandProcessor.Register(typeof(UpdateDeviceCommand), new UpdateDeviceCommandHandler(this, RecorderEnvironment.Instance), ExecutorType.Normal);
            CommandProcessor.Register(typeof(UpdateHardwareCommand), new UpdateHardwareCommandHandler(RecorderEnvironment.Instance), ExecutorType.Normal);
            CommandProcessor.Register(typeof(StopHardwareCommand), new StopHardwareCommandHandler(this), ExecutorType.Normal);
            CommandProcessor.Register(typeof(CheckHardwareDefinitionCommand), new CheckHardwareDefinitionCommandHandler(Engine.DriverManager), ExecutorType.Normal);
            CommandProcessor.Register(typeof(CheckLicensesCommand), new CheckLicensesCommandHandler(this), ExecutorType.ThreadPool);
            CommandProcessor.Register(typeof(CheckHardwareLicenseCommand), new CheckHardwareLicenseCommandHandler(this), ExecutorType.ThreadPool);
            CommandProcessor.Register(typeof(GetDriverUpdateChangesCommand), new GetDriverUpdateChangesCommandHandler(this), ExecutorType.ThreadPool);
            CommandProcessor.Register(typeof(CheckDeleteDeviceMediaCommand), new CheckDeleteDeviceMediaCommandHandler(RecorderEnvironment.Instance), ExecutorType.ThreadPool);
            CommandProcessor.Register(typeof(CollectMediaStatusCommand), new CollectMediaStatusCommandHandler(RecorderEnvironment.Instance), ExecutorType.ThreadPool);
            CommandProcessor.Register(typeof(CollectRecorderInfoCommand), new CollectRecorderInfoCommandHandler(RecorderEnvironment.Instance), ExecutorType.ThreadPool);
            CommandProcessor.Register(typeof(MediaDatabaseOperationCommand), new MediaDatabaseOperationCommandHandler(RecorderEnvironment.Instance), ExecutorType.ThreadPool);
            CommandProcessor.Register(typeof(ReapplySettingsCommand), new ReapplySettingsCommandHandler(RecorderEnvironment.Instance), ExecutorType.Normal);
            CommandProcessor.Register(typeof(ExecuteRuleActionsCommand), new ExecuteRuleActionsCommandHandler(this), ExecutorType.Direct);
            CommandProcessor.Register(typeof(UpdateUserSecurityTokensCommand), new UpdateUserSecurityTokensCommandHandler(), ExecutorType.ThreadPool);
            // This command type and the replace-hardware variant on the next line use the same
            // handler type. Each gets its own handler instance, both built from this recorder.
            CommandProcessor.Register(typeof(UpdateSystemConfigurationCommand), new UpdateSystemConfigurationCommandHandler(this), ExecutorType.ThreadPool);
            CommandProcessor.Register(typeof(ReplaceHardwareUpdateSystemConfigurationCommand), new UpdateSystemConfigurationCommandHandler(this), ExecutorType.ThreadPool);
            CommandProcessor.Register(typeof(UpdateSecurityConfigurationCommand), new UpdateSecurityConfigurationCommandHandler(this), ExecutorType.ThreadPool);
            CommandProcessor.Register(typeof(StartStopDeviceFeedCommand), new StartStopDeviceFeedCommandHandler(this), ExecutorType.ThreadPool);
            CommandProcessor.Register(typeof(DeviceUpdateSettingsCommand), new DeviceUpdateSettingsCommandHandler(this), ExecutorType.ThreadPool);

            // Frame rate updates, like settings updates and feed start/stop, are handled on the
            // thread pool by handlers built from this recorder.
            CommandProcessor.Register(typeof(DeviceUpdateFramerateCommand), new DeviceUpdateFramerateCommandHandler(this), ExecutorType.ThreadPool);
        }

        /// <summary>
        /// Exists only for debug logging. It returns at once when the rule engine has no logger or
        /// debug logging is off, so the dataset lookups below cost nothing in normal operation.
        /// </summary>
        private void RuleEngine_TriggerEventProcessing(object sender, TriggerEventEventArgs e)
        {
            if (RuleEngine.Logger == null || !RuleEngine.Logger.IsEnabled(LogLevel.Debug))
                return;

            // Periodic timer events are never logged here, even at debug level.
            if (e.TriggerEvent.EventTypeId == VideoOS.Rules.Interfaces.SourceGuid.PeriodicTimerEvent)
                return;

            // An event type that is not in the configuration falls back to
            // EventConfigurationInfo.None. Its DisplayName and SourceType can then still be read
            // for the lookup and the log line.
            EventConfigurationInfo eventConfigurationInfo = ConfigurationDatasetHolder.QueryEventConfigurationInfo(e.TriggerEvent.EventTypeId) ?? EventConfigurationInfo.None;
            string sourceName = ConfigurationDatasetHolder.FindSourceDisplayName(e.TriggerEvent.SourceId, eventConfigurationInfo.SourceType);

            RuleEngine.Logger.LogDebug("Event triggered. Event name: {EventName}, Source: {Source}", eventConfigurationInfo.DisplayName, sourceName);
        }

        /// <summary>
        /// Passes a trigger event that the rule engine marks as global to the server, under this
        /// recorder's RecorderId.
        /// </summary>
        private void RuleEngine_TriggerEventAsGlobal(object sender, TriggerEventEventArgs e)
        {
            try
            {
                Instance.CommunicationManager.TriggerEventAsGlobal(RecorderId, e.TriggerEvent);
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Failures are logged at information level with only the exception message. The
                // event is not retried or queued here.
                Logger.LogInformation("Failed to send ExecuteRuleActionsCommand to server. Error: " + ex.Message);
            }
        }

        /// <summary>
        /// Handles a change for one storage. For recording and archive storage it writes a system
        /// log entry and a rule-engine trigger event with matching event ids. For any storage it
        /// then posts a status message, and it may request a shutdown.
        /// </summary>
        private void MediaDbManager_StorageAvailabilityChanged(object sender, AvailabilityChangeEventArgs e)
        {
            DatabaseStorageBase storage = sender as DatabaseStorageBase;
            if (e.IsAvailable)
            {
                // Storage types other than recording or archive skip both the log entry and the
                // trigger event, but still get the status message below.
                switch (e.StorageType)
                {
                    case StorageType.RecordingStorage:
                        // When storage becomes available the log entry is written at Information
                        // level. The unavailable branch uses Error level.
                        CreateStorageAvailabilitySystemLogEntry(LogEntryId.MediaDatabaseStorageAvailable,
                            BuiltInEventTypes.EventIDs.DatabaseDiskAvailable,
                            storage, LogLevel.Information);

                        CreateStorageAvailabilityTriggerEvent(
                            BuiltInEventTypes.EventIDs.DatabaseDiskAvailable,
                            storage);
                        break;
                    case StorageType.ArchiveStorage:
                        CreateStorageAvailabilitySystemLogEntry(LogEntryId.ArchiveDatabaseStorageAvailable,
                            BuiltInEventTypes.EventIDs.ArchiveDiskAvailable,
                            storage, LogLevel.Information);

                        CreateStorageAvailabilityTriggerEvent(
                            BuiltInEventTypes.EventIDs.ArchiveDiskAvailable,
                            storage);
                        break;
                }

                // The status resource is formatted with the storage name as the first argument and
                // its path as the second.
                OnStatusMessage(Properties.Resources.StatusBankDirectoryAvailable, storage.Name, storage.Path);
            }
            else
            {
                // Mirrors the available branch, with the unavailable log ids and event ids for
                // each storage type.
                switch (e.StorageType)
                {
                    case StorageType.RecordingStorage:
                        CreateStorageAvailabilitySystemLogEntry(LogEntryId.MediaDatabaseStorageUnavailable,
                            BuiltInEventTypes.EventIDs.DatabaseDiskUnavailable,
                            storage, LogLevel.Error);

                        CreateStorageAvailabilityTriggerEvent(
                            BuiltInEventTypes.EventIDs.DatabaseDiskUnavailable,
                            storage);
                        break;
                    case StorageType.ArchiveStorage:
                        CreateStorageAvailabilitySystemLogEntry(LogEntryId.ArchiveDatabaseStorageUnavailable,
                            BuiltInEventTypes.EventIDs.ArchiveDiskUnavailable,
                            storage, LogLevel.Error);

                        CreateStorageAvailabilityTriggerEvent(
                            BuiltInEventTypes.EventIDs.ArchiveDiskUnavailable,
                            storage);
                        break;

                }

                // IsMounted decides which message is shown. A storage that is unavailable but
                // still mounted gets the unavailable message; one that is no longer mounted gets
                // the unmounted message.
                if (e.IsMounted)
                    OnStatusMessage(Properties.Resources.StatusBankDirectoryUnavailable, storage.Name, storage.Path);
                else
                    OnStatusMessage(Properties.Resources.StatusBankDirectoryUnmounted, storage.Name, storage.Path);

                // Only a recording storage failure can request a shutdown, and only when the
                // configuration for this ServiceId enables shutdown on storage failure. Archive
                // storage failures never do.
                if (e.StorageType == StorageType.RecordingStorage && ConfigurationDatasetHolder.QueryShutdownOnStorageFailure(ServiceId))
                {
                    OnRequestShutdown();
                }
            }
        }

        /// <summary>
        /// Converts the three overall flags into three independent recorder statuses. Each is added
        /// when its condition fails and removed when it holds. For example, archives available but
        /// one unmounted leaves ArchivingInactive removed and ArchiveStorageUnmounted added.
        /// </summary>
        private void MediaDbManager_OverallStorageAvailabilityChanged(object sender, OverallAvailabilityChangeEventArgs e)
        {
            if (e.AllStorageAreAvailable)
                _recorderStatus.RemoveStatus(RecorderStatuses.RecordingDisabled);
            else
                _recorderStatus.AddStatus(RecorderStatuses.RecordingDisabled);

            if (e.AllArchiveStorageAreAvailable)
                _recorderStatus.RemoveStatus(RecorderStatuses.ArchivingInactive);
            else
                _recorderStatus.AddStatus(RecorderStatuses.ArchivingInactive);

            if (e.AllArchiveStorageAreMounted)
                _recorderStatus.RemoveStatus(RecorderStatuses.ArchiveStorageUnmounted);
            else
                _recorderStatus.AddStatus(RecorderStatuses.ArchiveStorageUnmounted);
        }

        /// <summary>
        /// Records one storage availability change in two places: the recorder's own log manager
        /// and the shared system logger. Both use the same log id, event id and storage name and
        /// path.
        /// </summary>
        private void CreateStorageAvailabilitySystemLogEntry(LogEntryId logEntryId,
            Guid triggerEventId, DatabaseStorageBase storage, LogLevel logLevel)
        {
            // Falls back to EventConfigurationInfo.None when the event id is not configured, so
            // the event display name can always be read.
            EventConfigurationInfo eventConfigurationInfo = ConfigurationDatasetHolder.QueryEventConfigurationInfo(triggerEventId) ?? EventConfigurationInfo.None;

            LogEntrySystem logEntrySystem = new LogEntrySystem(
                                           logEntryId,
                                           RecorderId,
                                           SourceType.Recorder,
                                           DisplayName,
                                           triggerEventId,
                                           eventConfigurationInfo.DisplayName,
                                           new string[] { storage.Name, storage.Path });
            RecorderLogManager.Instance.AddLogEntry(logEntrySystem);
            // The message text is passed lazily as a lambda. It looks up the resource whose key is
            // the LogEntryId's enum name, in the current culture, and the storage name and path
            // follow as its arguments.
            AuditAndSystemLogger.SystemLog(logLevel,logEntryId, RecorderId, DisplayName, SourceType.Recorder, triggerEventId, eventConfigurationInfo.DisplayName, () => VideoOS.Common.Integration.Properties.LogDefinitions.ResourceManager.GetString(logEntryId.ToString(), CultureInfo.CurrentCulture), storage.Name, storage.Path);

        }

        /// <summary>
        /// Builds a trigger event with RecorderId as its source and attaches the storage name, path
        /// and Id (as a string) as bank metadata, so rules can tell which storage changed.
        /// </summary>
        private void CreateStorageAvailabilityTriggerEvent(
           Guid triggerEventId, DatabaseStorageBase storage)
        {
            EventMetaDataCollection eventMetaDataCollection = new EventMetaDataCollection();
            eventMetaDataCollection.SetMetadataAsString(KnownMetaDataNames.BankName, storage.Name);
            eventMetaDataCollection.SetMetadataAsString(KnownMetaDataNames.BankPath, storage.Path);
            eventMetaDataCollection.SetMetadataAsString(KnownMetaDataNames.BankId, storage.Id.ToString());
            TriggerEvent triggerEvent =
                new TriggerEvent(RecorderId, triggerEventId, eventMetaDataCollection);
            // The event is only handed to the rule engine here; any matching rules decide what
            // happens next.
            RuleEngine.AddTriggerEvent(triggerEvent);
        }

        protected virtual void OnRecorderDeleted()
        {
            // The null-conditional invoke makes raising the event with no subscribers a no-op.
            RecorderDeleted?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void OnRequestShutdown()
        {
            RequestShutdown?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Raises ConfigurationChanged only when the change set holds real data. A
        /// ConfigurationDataSet counts only if some table outside NoConfigChangeEventForTheseTables
        /// has at least one row. Any other DataSet, or null, always raises the event.
        /// </summary>
        protected virtual void OnConfigurationChanged(DataSet dataSet)
        {
            // See if the datatable contain any data since addition / changes to the datatable will cause the dataset to change
            bool triggerEvent = false;
            // The `as` cast yields null both for a null argument and for a plain DataSet, and both
            // go to the else branch that raises the event unconditionally.
            ConfigurationDataSet changes = dataSet as ConfigurationDataSet;
            if (changes != null)
            {
                foreach (DataTable table in changes.Tables)
                {
                    // Example: a change set whose only rows are in excluded table types raises
                    // nothing, while a single row in any other table raises the event and stops
                    // the scan.
                    if (table != null && table.Rows.Count > 0 && !NoConfigChangeEventForTheseTables.Any(t => t == table.GetType()))
                    {
                        triggerEvent = true;
                        break;
                    }
                }
            }
            else
            {
                triggerEvent = true;
            }

            if (triggerEvent)
                ConfigurationChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Returns before logging when nobody subscribes to StatusMessage, so with no subscribers
        /// the message is not logged either.
        /// </summary>
        private void OnStatusMessage(string message)
        {
            if (StatusMessage == null)
                return;

            // Null or empty messages are dropped silently.
            if (string.IsNullOrEmpty(message))
                return;

            Logger.LogInformation(message);

            // Each message is stamped with the current UTC time when it is raised.
            StatusMessage(this, new StatusMessageEventArgs(DateTime.UtcNow, message));
        }

        private void OnStatusMessage(string messageFormat, params object[] args)
        {
            // Formats with the invariant culture, so numbers and dates in args look the same on
            // every machine locale.
            string message = string.Format(CultureInfo.InvariantCulture, messageFormat, args);
            OnStatusMessage(message);
        }

        private void OnStatusMessage(string messageFormat, Exception ex)
        {
            // Only the exception message goes into the status text. The full exception, with its
            // stack trace, is logged as an error afterwards whether or not anyone subscribes.
            string message = string.Format(CultureInfo.InvariantCulture, messageFormat, ex.Message);
            OnStatusMessage(message);
            Logger.LogError("Exception details: {0}", ex.ToString());
        }

        private void OnStatusMessage(LogEntryId logEntryId, params string[] arguments)
        {
            // The description is built from the log definition before the subscriber check, so it
            // is built even when it is then discarded. Otherwise this follows the same rules as
            // the plain string overload.
            string message = LogManagerBase.GetLogDescription(logEntryId, arguments);
            if (StatusMessage == null)
                return;

            if (string.IsNullOrEmpty(message))
                return;

            Logger.LogInformation(message);

            StatusMessage(this, new StatusMessageEventArgs(DateTime.UtcNow, message));
        }
    }
}
