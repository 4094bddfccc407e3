using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Communication;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Security;
using VideoOS.Common.Integration.Threading;
using VideoOS.Management.Common.Tasks;
using VideoOS.Server.DataComponents;
using VideoOS.Server.DataComponents.ConfigurationObjects;
using VideoOS.Server.Properties;
using VideoOS.Utilities.Database;

namespace VideoOS.Server.CommandHandler
{
    /// <summary>
    /// Command handler used for moving a hardware
    /// </summary>
    internal class MoveHardwareTaskCommandHandler : ICommandHandler, IAdvancedThreadPoolCommandHandler
    {
        private readonly object modifyConfigurationLock = new object();
        
        public SmartThreadPool ThreadPool { get; private set; }

        private IServerEnvironment environment;

        private IServerConfig ServerConfig { get => environment.ServerConfig; }

        private RecorderCommunication.IRecorderCommManager RecorderCommManager { get => environment.RecorderCommManager; }
        
        private IMessageManager MessageManager { get => environment.MessageManager; }

        private ServiceChannel.IServiceChannelManager ServiceChannelManager { get => environment.ServiceChannelManager; }

        private IConfigurationDataLoader ConfigurationDataLoader { get => environment.ConfigurationDataLoader; }

        private IConfigurationDataSetComponent ConfigurationDataSetComponent { get => environment.ConfigurationDataSetComponent; }

        private IDataComponentFactory DataComponentFactory { get => environment.DataComponentFactory; }

        private Common.Interfaces.Licensing.ILicenseManager LicenseManager { get => environment.LicenseManager; }

        /// <summary>
        /// Logger 
        /// </summary>
        private ILogger Logger => environment.Server.Logger;

        /// <summary>
        /// Initializes all services and components required by this command handler.
        /// </summary>
        /// <param name="serverEnvironment">The shared server environment</param>
        public MoveHardwareTaskCommandHandler(IServerEnvironment serverEnvironment)
        {
            if (serverEnvironment == null)
            {
                throw new ArgumentNullException("serverEnvironment");
            }

            this.environment = serverEnvironment;

            //// Setup thread pool
            SmartThreadPool pool = new SmartThreadPool(60 * 1000, ServerConfig.MoveHardwareSimultaneousTasks, 0, 262144);
            pool.Name = "Move hardware";
            ThreadPool = pool;
        }

        /// <summary>
        /// Create a new instance of this command handler
        /// </summary>
        /// <returns>The cloned instance</returns>
        public ICommandHandler Clone()
        {
            return this;
        }

        /// <summary>
        /// Handle and execute the command
        /// </summary>
        /// <param name="command">Command being handled</param>
        /// <param name="state">Callback state object</param>
        /// <param name="responseSink">Sink where responses can be posted</param>
        public void Execute(CommandBase command, object state, IResponseSink responseSink)
        {
            MoveHardwareTaskCommand cmd = command as MoveHardwareTaskCommand;

            if (cmd == null)
            {
                throw new ArgumentException("Command/Command handler type mismatch", "command");
            }

            ICallContextInfo callContextInfo = state as ICallContextInfo;
            if (callContextInfo == null)
            {
                throw new ArgumentException("Object that implements ICallContextInfo expected.", "state");
            }

            if (responseSink == null)
            {
                throw new ArgumentNullException("responseSink", "A response sink was not passed to the Execute() method.");
            }

            TaskResponseBase taskResponse = ProcessCommand(cmd, responseSink, callContextInfo);
            responseSink.AddResponse(taskResponse);
        }

        /// <summary>
        /// Commands VMS components to move a hardware from one recorder to another.
        /// </summary>
        /// <param name="cmd"></param>
        /// <param name="responseSink"></param>
        /// <param name="callContextInfo"></param>
        /// <returns></returns>
        private TaskResponseBase ProcessCommand(MoveHardwareTaskCommand cmd, IResponseSink responseSink, ICallContextInfo callContextInfo)
        {
            string sessionId = Guid.NewGuid().ToString();
            DateTime taskStartTime = DateTime.UtcNow;
            const int InitialMaxTaskProgress = 5;
            int taskProgress = InitialMaxTaskProgress;

            ReportTaskProgress(responseSink, taskStartTime, taskProgress);

            //// Phase: Check some basic stuff

            SubTaskResult subTaskResult;
            ConfiguredServices configuredServices;
            // Service ids are resolved first because every later check and send is addressed by
            // service id, not by recorder id. An empty hot standby id means no hot standby is
            // configured.
            subTaskResult = QueryServiceIds(cmd, out configuredServices);
            if (!subTaskResult.Success)
            {
                return subTaskResult.TaskResponse;
            }

            subTaskResult = CheckDestinationRecordingServer(cmd, configuredServices);
            if (!subTaskResult.Success)
            {
                return subTaskResult.TaskResponse;
            }

            taskProgress = 10;
            ReportTaskProgress(responseSink, taskStartTime, taskProgress);

            subTaskResult = CheckSourceRecordingServer(cmd, configuredServices);
            if (!subTaskResult.Success)
            {
                return subTaskResult.TaskResponse;
            }

            taskProgress = 20;
            ReportTaskProgress(responseSink, taskStartTime, taskProgress);

            subTaskResult = CheckHardwareNotConfiguredOnTargetRecordingServer(cmd);
            if (!subTaskResult.Success)
            {
                return subTaskResult.TaskResponse;
            }

            taskProgress = 30;
            ReportTaskProgress(responseSink, taskStartTime, taskProgress);

            // Storages are checked on the destination before anything is locked or prepared, so a
            // failure here leaves nothing to roll back.
            subTaskResult = CheckAllTargetStoragesOnline(configuredServices.DestinationRecorderServiceId, cmd.DestinationRecorderId, callContextInfo);
            if (!subTaskResult.Success)
            {
                return subTaskResult.TaskResponse;
            }

            taskProgress = 35;
            ReportTaskProgress(responseSink, taskStartTime, taskProgress);

            //// Phase: Lock by creating HardwareBlock

            int hardwareBlockId;
            // Every return after this point must call TryDeleteHardwareBlock, or the block stays
            // in place until its two-minute expiry.
            subTaskResult = TryCreateHardwareBlock(cmd.HardwareId, sessionId, out hardwareBlockId);
            if (!subTaskResult.Success)
            {
                return subTaskResult.TaskResponse;
            }

            taskProgress = 40;
            ReportTaskProgress(responseSink, taskStartTime, taskProgress);

            Logger.LogInformation("Move hardware created block. HardwareId: {HardwareId}; Block id: {BlockId}", cmd.HardwareId, hardwareBlockId);

            //// Phase: Prepare all the recorders

            List<DeviceTrackId> deviceTracksWithLiveTable = new List<DeviceTrackId>();

            // When ignoring the source recorder (offline scenario) there is no need to prepare it, as it is offline.
            if (cmd.IgnoreSourceRecordingServer == false)
            {
                // This is fire-and-forget. It is started before the prepare commands so that the
                // source can process queued work, but the move never waits for it.
                TryNotifyRecorderProcessPendingTasksAsync(cmd.SourceRecorderId);
                
                // The prepare phase may advance progress from its current value up to 60, one step
                // of 2 per heartbeat. The value is returned through taskProgress.
                subTaskResult = SendPrepareMoveHardwareCommandsAndWaitForResponse(
                    cmd,
                    callContextInfo,
                    responseSink,
                    configuredServices,
                    taskStartTime,
                    ref taskProgress,
                    60);
                if (!subTaskResult.Success)
                {
                    TryDeleteHardwareBlock(hardwareBlockId);
                    return subTaskResult.TaskResponse;
                }

                // When the source is ignored, deviceTracksWithLiveTable stays empty, so no device
                // data distribution rows are added for the source recorder.
                Logger.LogInformation("Move hardware prepare completed. HardwareId: {HardwareId}; Device tracks with live: '{DeviceTracks}'", cmd.HardwareId, string.Join(", ", subTaskResult.PrepareMoveHardwareResponse.DeviceTracksWithLiveTable.Select(t => string.Format(CultureInfo.InvariantCulture, "{0} ({1})", t.TrackId, t.DeviceId))));
                deviceTracksWithLiveTable.AddRange(subTaskResult.PrepareMoveHardwareResponse.DeviceTracksWithLiveTable);
            }
            
            taskProgress = 60;
            ReportTaskProgress(responseSink, taskStartTime, taskProgress);

            //// Phase: Locally modify configuration and license
            int driverNumber = 0;
            var taskResult = new MoveHardwareTaskResult();
            UpdateConfigurationManagerCommandHandler.ConfigurationChangedEventCollector eventCollector;
            // Only one move at a time may load, change and write configuration in this handler.
            // All moves share this instance because Clone returns this.
            lock (modifyConfigurationLock)
            {
                ConfigurationDataSet dataSet;
                subTaskResult = LoadConfigurationDataSetByHardware(cmd.HardwareId, out dataSet);
                if (!subTaskResult.Success)
                {
                    TryDeleteHardwareBlock(hardwareBlockId);
                    return subTaskResult.TaskResponse;
                }

                // The hardware can disappear between the earlier check and this load, for example
                // through a concurrent move. Single() below needs exactly one row.
                if (dataSet.Hardware.Count == 0)
                {
                    TryDeleteHardwareBlock(hardwareBlockId);
                    return CreateTaskFailedResponse(60267, VmoResources.VMO60267); //Move failed. Hardware does not exist on the source recording server.
                }

                MakeMoveHardwareConfigurationDataSetChange(
                    dataSet,
                    cmd.SourceRecorderId,
                    cmd.DestinationRecorderId,
                    cmd.DestinationStorageId,
                    deviceTracksWithLiveTable);

                // All loaded rows are touched with a new "last_modified" timestamp (or marked as modified), so that
                // GetChanges also contains the loaded rows that were not changed by the move itself.
                TouchAllLoadedRows(dataSet, DateTime.UtcNow, new[] { dataSet.DevicePrivacyMask.TableName, dataSet.DeviceTrackEvidenceLock.TableName, dataSet.DeviceTrackInfo.TableName});

                ConfigurationDataSet.HardwareRow hardwareRow = dataSet.Hardware.Single();
                driverNumber = hardwareRow.DriverNumber;

                HashSet<string> sourceRecorderDeviceIdsBeforeMove;
                HashSet<string> destinationRecorderDeviceIdsAfterMove;
                // These lists are read from the database after the data set change but before the
                // write. The source list therefore still holds the moved devices, and the
                // destination list adds them explicitly.
                subTaskResult = LoadRecorderDeviceLists(cmd, dataSet, out sourceRecorderDeviceIdsBeforeMove, out destinationRecorderDeviceIdsAfterMove);
                if (!subTaskResult.Success)
                {
                    TryDeleteHardwareBlock(hardwareBlockId);
                    return subTaskResult.TaskResponse;
                }

                SecurityDataSet securityDataSet;
                subTaskResult = LoadSecurityDataSetByHardware(cmd.HardwareId, out securityDataSet);
                if (!subTaskResult.Success)
                {
                    TryDeleteHardwareBlock(hardwareBlockId);
                    return subTaskResult.TaskResponse;
                }

                taskProgress = 70;
                ReportTaskProgress(responseSink, taskStartTime, taskProgress);

                // GetChanges is taken after TouchAllLoadedRows, so the write covers every loaded
                // row, not only the rows changed by the move.
                ConfigurationDataSet changes = dataSet.GetChanges();

                try
                {
                    TryWriteConfigurationDataSetChangesToDatabase(changes, callContextInfo);
                }
                catch (DatabaseException e)
                {
                    Logger.LogError("Move hardware failed. Writing to the database failed. HardwareId: {HardwareId}; Exception: {Exception}", cmd.HardwareId, e);
                    TryDeleteHardwareBlock(hardwareBlockId);
                    return CreateTaskFailedResponse(60272, VmoResources.VMO60272); // Failed to communicate with the database.
                }
                catch (DBConcurrencyException e)
                {
                    // A concurrency failure means another writer changed these rows. The current
                    // rows and the rejected diffgram are logged for diagnosis before the block is
                    // released.
                    TryDumpChangesAndCurrentConfiguration(cmd.HardwareId, changes);

                    Logger.LogError("Move hardware failed. Writing to the database failed with a concurrency error. HardwareId: {HardwareId}; Exception: {Exception}", cmd.HardwareId, e);
                    TryDeleteHardwareBlock(hardwareBlockId);
                    return CreateTaskFailedResponse(60308, VmoResources.VMO60272); // Failed to communicate with the database.
                }

                // This runs after the configuration write succeeded. A license write failure only
                // adds a warning, because the hardware is already moved in the database.
                ConfigurationDataSet licenseChanges = MakeLicenseConfigurationDataSetChanges(
                    cmd.SourceRecorderId,
                    cmd.DestinationRecorderId,
                    dataSet);
                try
                {
                    TryWriteConfigurationDataSetChangesToDatabase(licenseChanges, callContextInfo);
                }
                catch (DatabaseException e)
                {
                    Logger.LogWarning("Move hardware completed but licenses are not persisted on database. Writing to the database failed. HardwareId: {HardwareId}; Exception: {Exception}", cmd.HardwareId, e);
                    var warning = new TaskWarning(60326, string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60326, cmd.HardwareName)); // The license might not be persisted for the hardware in the VMS database.
                    taskResult.Warnings.Add(warning);
                }
                catch (DBConcurrencyException e)
                {
                    Logger.LogWarning("Move hardware completed but licenses are not persisted on database. Writing to the database failed with a concurrency error. HardwareId: {HardwareId}; Exception: {Exception}", cmd.HardwareId, e);
                    var warning = new TaskWarning(60326, string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60326, cmd.HardwareName)); // The license might not be persisted for the hardware in the VMS database.
                    taskResult.Warnings.Add(warning);
                }

                taskProgress = 80;
                ReportTaskProgress(responseSink, taskStartTime, taskProgress);

                // This is called inside the lock, so recorders receive diffgrams in the same order
                // as the database writes. Its send results are not checked, so the move still
                // reports success if a recorder rejects or times out.
                CreateSourceAndTargetRecorderDiffgrams(
                    cmd,
                    callContextInfo,
                    configuredServices,
                    dataSet,
                    securityDataSet,
                    sourceRecorderDeviceIdsBeforeMove,
                    destinationRecorderDeviceIdsAfterMove);

                taskProgress = 90;
                ReportTaskProgress(responseSink, taskStartTime, taskProgress);
            }

            // Begin Phase : Remove HardwareBlock
            // The task is not failed if removal of the hardware block fails, because it is
            // not a critical part of completing the move of the hardware.
            TryDeleteHardwareBlock(hardwareBlockId);
            // End Phase : Remove HardwareBlock            

            TryNotifyRecorderProcessPendingTasksAsync(cmd.DestinationRecorderId);

            taskProgress = 95;
            ReportTaskProgress(responseSink, taskStartTime, taskProgress);

            // Driver checks only add warnings. By this point the move is already committed.
            CheckForDriverIssues(driverNumber, configuredServices.SourceRecorderServiceId, configuredServices.DestinationRecorderServiceId, taskResult);

            ServiceChannelManager.SendHardwareMovedMessageAsync(cmd.HardwareId, cmd.SourceRecorderId, cmd.DestinationRecorderId);

            // Phase: Trigger events and return

            eventCollector = new UpdateConfigurationManagerCommandHandler.ConfigurationChangedEventCollector(environment.Server.HomeSiteId, environment.Server.EVSEventConsumer);
            // Enable is reported for the hardware so that listeners reload it under its new
            // recorder.
            eventCollector.AddEvent(cmd.HardwareId.ToString(), cmd.HardwareName, ChangeAction.Enable, "Hardware");
            eventCollector.FireConfigChangedEvent();

            taskProgress = 100;
            ReportTaskProgress(responseSink, taskStartTime, taskProgress);

            Logger.LogInformation("Move hardware Succeeded. HardwareId: {HardwareId}", cmd.HardwareId);

            return new TaskSuccessResponse(taskResult.ToXml());
        }

        /// <summary>
        /// The license for each recorder needs to be updated in the management server cache and in the database with the latest license for the recorder,
        /// otherwise leftover cached licenses could cause later license requests for the recorder to be rejected.
        /// </summary>
        /// <param name="sourceRecorderId"></param>
        /// <param name="destinationRecorderId"></param>
        /// <param name="configurationDataSet"></param>
        /// <returns>The requested change, so that it can be saved to the database.</returns>
        private ConfigurationDataSet MakeLicenseConfigurationDataSetChanges(Guid sourceRecorderId, Guid destinationRecorderId, ConfigurationDataSet configurationDataSet)
        {
            // This uses a separate ConfigurationManager. Its changes are merged into
            // configurationDataSet so that the diffgrams sent to the recorders include the new
            // license rows.
            ConfigurationDataSet changes;
            using (ConfigurationManager configurationDataSetManager = new ConfigurationManager(new ConfigurationDataSetLoader(ConfigurationDataLoader)))
            {
                // Both recorders are updated because the moved hardware changes the license
                // content of both.
                foreach (Guid recorderId in new[] { sourceRecorderId, destinationRecorderId })
                {
                    byte[] recorderLicense = RequestRecorderLicense(recorderId);

                    License license = null;
                    try
                    {
                        // A missing license surfaces either as null or as
                        // ConfigurationItemNotFoundException. Both lead to Add below.
                        license = configurationDataSetManager.Licenses[recorderId];
                    }
                    catch (ConfigurationItemNotFoundException)
                    {
                    }

                    if (license == null)
                    {
                        configurationDataSetManager.Licenses.Add(recorderId, recorderLicense);
                    }
                    else
                    {
                        license.DataAsBytes = recorderLicense;
                        license.LastModified = DateTime.UtcNow;
                    }
                }

                changes = configurationDataSetManager.Dataset.GetChanges();              
                configurationDataSet.Merge(changes);
            }

            return changes;
        }

        /// <summary>
        /// Persist changes to the database while holding the configuration cache write lock.
        /// </summary>
        /// <param name="changes">The change to persist by writing it to the database.</param>
        /// <param name="callContextInfo">Context info for logging and tracing audit trail.</param>
        private void TryWriteConfigurationDataSetChangesToDatabase(ConfigurationDataSet changes, ICallContextInfo callContextInfo)
        {
            // The write lock blocks cache readers while the database changes, so no reader sees a
            // half-written state. Exceptions pass through to the caller, and the finally block
            // always releases the lock.
            ConfigurationDataSetComponent.ConfigurationDataSetCacheLock.EnterWriteLock();
            try
            {
                ConfigurationDataSetComponent.WriteConfigurationDataSetChangesToDatabase(changes, callContextInfo);
            }
            catch
            {
                throw;
            }
            finally
            {
                ConfigurationDataSetComponent.ConfigurationDataSetCacheLock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Checks that hardware with same MAC address is not already configured on target recording server.
        /// </summary>
        /// <param name="cmd">The command.</param>
        /// <returns>Success or failure.</returns>
        private SubTaskResult CheckHardwareNotConfiguredOnTargetRecordingServer(MoveHardwareTaskCommand cmd)
        {
            // This verifies that there is not already a hardware with the same mac-address on the target recorder. Should not happen if user
            // has done the the necessary cleanup on the target recorder.
            HardwareConfigData hardware;
            HardwareConfigData[] hardwareOnTargetRecorder;
            using (var hardwareConfigDataComponent = DataComponentFactory.CreateHardwareConfigDataComponent())
            {
                try
                {
                    hardware = hardwareConfigDataComponent.QueryHardwareById(cmd.HardwareId);
                    hardwareOnTargetRecorder = hardwareConfigDataComponent.QueryHardwareByRecorderId(cmd.DestinationRecorderId);
                }
                catch (DatabaseException e)
                {
                    // Move failed. An error occurred while communicating with the database.
                    Logger.LogWarning("Move hardware task - Move failed. Error: {ExceptionMessage}", e.Message);
                    var taskResponse = CreateTaskFailedResponse(60268, VmoResources.VMO60268);
                    return SubTaskResult.FailResult(taskResponse);
                }
            }

            // The hardware may no longer be found, e.g. when a previous move attempt already moved it.
            if (hardware == null)
            {
                var taskResponse = CreateTaskFailedResponse(60267, VmoResources.VMO60267); //Move failed. Hardware does not exist on the source recording server.
                return SubTaskResult.FailResult(taskResponse);
            }

            // The comparison is ordinal, so MAC addresses that differ only in letter case are not
            // treated as duplicates.
            if (hardwareOnTargetRecorder.Any(h => string.Equals(h.MacAddress, hardware.MacAddress, StringComparison.Ordinal)))
            {
                var taskResponse = CreateTaskFailedResponse(60312, VmoResources.VMO60312); // Move failed. Hardware already configured on destination recording server.
                return SubTaskResult.FailResult(taskResponse);
            }

            return SubTaskResult.SuccessResult();
        }

        /// <summary>
        /// Verifies that all storages are online before starting with the actual move, to make sure we do not start to configure something on the
        /// target recorder that will later fail.
        /// </summary>
        /// <param name="recordingServerServiceId">The recording server.</param>
        /// <param name="recordingServerId">The recording server ID.</param>
        /// <param name="callContextInfo">CallContext info.</param>
        /// <returns></returns>
        private SubTaskResult CheckAllTargetStoragesOnline(Guid recordingServerServiceId, Guid recordingServerId, ICallContextInfo callContextInfo) 
        {
            var changeStorage = new DatabaseOperationCommand();
            changeStorage.VerifyAllStoragesOnline(recordingServerId);
            IMessageManagerResponseCollector messageManagerResponseCollector = MessageManager.SendCommand(recordingServerServiceId, changeStorage, callContextInfo);
            ResponseBase commandResponse;
            try
            {
                // Only the first response within 30 seconds is used. A timeout counts as storage
                // offline.
                commandResponse = messageManagerResponseCollector.GetNextResponse(TimeSpan.FromSeconds(30));
            }
            catch (TimeoutException)
            {
                Logger.LogInformation("Move hardware task - timeout while waiting for response - CheckAllTargetStoragesOnline");
                var taskResponse = CreateTaskFailedResponse(60328, VmoResources.VMO60328); // Not all recording storages on the destination recording server are online.
                return SubTaskResult.FailResult(taskResponse);
            }

            Logger.LogInformation("Move hardware task - Response received. Response: {Response}", commandResponse == null ? "<NULL>" : commandResponse.GetType().Name);

            // A null or non-success response is treated like an offline storage.
            if (!(commandResponse is SuccessResponse))
            {
                var taskResponse = CreateTaskFailedResponse(60328, VmoResources.VMO60328); // Not all recording storages on the destination recording server are online.
                return SubTaskResult.FailResult(taskResponse);
            }

            return SubTaskResult.SuccessResult();
        }
        
        /// <summary>
        /// Calls the action on the reporting thread, with no synchronization context. Callers must
        /// do their own locking, as the prepare progress lambda does.
        /// </summary>
        private class SynchrounousProgress : IProgress<int>
        {
            private Action<int> action;

            public SynchrounousProgress(Action<int> action)
            {
                this.action = action;
            }

            public void Report(int value)
            {
                action(value);
            }
        }

        /// <summary>
        /// Helper class that describes the recording servers involved in a move hardware command.
        /// </summary>
        private class ConfiguredServices
        {
            /// <summary>
            /// A hot standby id of Guid.Empty means no hot standby is configured for that recorder.
            /// </summary>
            public ConfiguredServices(Guid sourceRecorderServiceId, Guid sourceRecorderHotstandbyServiceId, Guid destinationRecorderServiceId, Guid destinationRecorderHotstandbyServiceId)
            {
                SourceRecorderServiceId = sourceRecorderServiceId;
                SourceRecorderHotstandbyServiceId = sourceRecorderHotstandbyServiceId;
                DestinationRecorderServiceId = destinationRecorderServiceId;
                DestinationRecorderHotstandbyServiceId = destinationRecorderHotstandbyServiceId;
            }

            public Guid SourceRecorderServiceId { get; private set; }

            public Guid SourceRecorderHotstandbyServiceId { get; private set; }

            public Guid DestinationRecorderServiceId { get; private set; }

            public Guid DestinationRecorderHotstandbyServiceId { get; private set; }

            public bool SourceRecorderHotstandbyServiceConfigured
            {
                get
                {
                    return SourceRecorderHotstandbyServiceId != Guid.Empty;
                }
            }

            public bool DestinationRecorderHotstandbyServiceConfigured
            {
                get
                {
                    return DestinationRecorderHotstandbyServiceId != Guid.Empty;
                }
            }

            /// <summary>
            /// The main service is always first in the array; the hot standby is added only when
            /// configured.
            /// </summary>
            public Guid[] ConfiguredSourceRecorderServiceIds()
            {
                List<Guid> serviceIds = new List<Guid>();
                serviceIds.Add(SourceRecorderServiceId);
                if (SourceRecorderHotstandbyServiceConfigured)
                {
                    serviceIds.Add(SourceRecorderHotstandbyServiceId);
                }

                return serviceIds.ToArray();
            }

            public Guid[] ConfiguredDestinationRecorderServiceIds()
            {
                List<Guid> serviceIds = new List<Guid>();
                serviceIds.Add(DestinationRecorderServiceId);
                if (DestinationRecorderHotstandbyServiceConfigured)
                {
                    serviceIds.Add(DestinationRecorderHotstandbyServiceId);
                }

                return serviceIds.ToArray();
            }
        }

        private static void ReportTaskProgress(IResponseSink responseSink, DateTime taskStartTime, int taskProgress)
        {
            responseSink.AddResponse(new TaskProgressResponse(taskStartTime, taskProgress));
        }

        private void CreateSourceAndTargetRecorderDiffgrams(
            MoveHardwareTaskCommand cmd,
            ICallContextInfo callContextInfo,
            ConfiguredServices configuredServices,
            ConfigurationDataSet configurationDataSet,
            SecurityDataSet securityDataSet,
            HashSet<string> sourceRecorderDeviceIdsBeforeMove,
            HashSet<string> destinationRecorderDeviceIdsAfterMove)
        {
            SecurityDataSet securitySourceDiffgram = null;
            SecurityDataSet securityDestinationDiffgram = null;
            ConfigurationDataSet sourceDiffgram = null;
            ConfigurationDataSet destinationDiffgram = null;

            try
            {
                // An ignored, disconnected source gets no diffgrams. Only its cached license is
                // refreshed.
                if (cmd.IgnoreSourceRecordingServer == false)
                {
                    securitySourceDiffgram = CreateSourceRecordingServerSecurityDiffgram(securityDataSet);
                    sourceDiffgram = CreateSourceRecordingServerConfigurationDiffgram(cmd.SourceRecorderId, configurationDataSet, sourceRecorderDeviceIdsBeforeMove);
                }
                else
                {
                    RequestRecorderLicense(cmd.SourceRecorderId); // Just remove recorder license from cached license manager
                }

                securityDestinationDiffgram = CreateDestinationRecordingServerSecurityDiffgram(securityDataSet);
                destinationDiffgram = CreateDestinationRecordingServerConfigurationDiffgram(cmd.DestinationRecorderId, configurationDataSet, destinationRecorderDeviceIdsAfterMove);

                Guid[] destinationRecorderServiceIds = configuredServices.ConfiguredDestinationRecorderServiceIds();
                if (cmd.IgnoreSourceRecordingServer == false)
                {
                    Guid[] sourceRecorderServiceIds = configuredServices.ConfiguredSourceRecorderServiceIds();
                    // The source is updated before the destination, so the hardware is removed
                    // from the source before the destination starts using it.
                    SendUpdateSystemConfigurationCommandAndWaitForResponse(sourceRecorderServiceIds, sourceDiffgram, callContextInfo);
                    SendUpdatesToRecorders(sourceRecorderServiceIds, securitySourceDiffgram, callContextInfo);
                }

                SendUpdatesToRecorders(destinationRecorderServiceIds, securityDestinationDiffgram, callContextInfo);

                // The destination receives security data before configuration, so its permissions
                // exist when the devices appear.
                SendUpdateSystemConfigurationCommandAndWaitForResponse(destinationRecorderServiceIds, destinationDiffgram, callContextInfo);
            }
            finally
            {
                // The diffgrams are disposed even if a send throws. They are null when they were
                // never created.
                securitySourceDiffgram?.Dispose();
                securityDestinationDiffgram?.Dispose();
                destinationDiffgram?.Dispose();
                sourceDiffgram?.Dispose();
            }
        }

        /// <summary>
        /// Logs the current configuration of the hardware and the changes that failed to be written,
        /// to help identify the cause of a concurrency error.
        /// </summary>
        /// <param name="hardwareId">The hardware being moved.</param>
        /// <param name="changes">The changes that failed to be written.</param>
        private void TryDumpChangesAndCurrentConfiguration(Guid hardwareId, ConfigurationDataSet changes)
        {
            try
            {
                Logger.LogInformation("Move Hardware: Loading data set to identify concurrency error.");
                ConfigurationDataSet dataSet;
                // The data set is reloaded from the database, so the log shows what the
                // conflicting writer left.
                SubTaskResult subTaskResult = LoadConfigurationDataSetByHardware(hardwareId, out dataSet);
                if (subTaskResult.Success)
                {
                    string xmlDataSet = DataSetAsXml(dataSet, XmlWriteMode.IgnoreSchema);
                    Logger.LogWarning("Move Hardware: DataSet:\r\n{DataSet}", xmlDataSet);
                    string changesXml = DataSetAsXml(changes, XmlWriteMode.DiffGram);
                    Logger.LogWarning("Move Hardware: Changes:\r\n{Changes}", changesXml);
                }
            }
            catch (Exception e)
            {
                Logger.LogWarning("Move Hardware: Failed to dump configuration and diffgram. Exception: {Exception}", e);
            }
        }
        
        /// <summary>
        /// Helper relating to debugging
        /// </summary>
        /// <param name="dataSet"></param>
        /// <param name="mode"></param>
        /// <returns></returns>
        private static string DataSetAsXml(ConfigurationDataSet dataSet, XmlWriteMode mode)
        {
            StringBuilder sb = new StringBuilder();
            XmlWriterSettings xmlWriterSettings = new XmlWriterSettings();
            // A StringBuilder writer always produces UTF-16 output. The encoding setting only
            // affects the declared encoding.
            xmlWriterSettings.Encoding = Encoding.Unicode;

            using (XmlWriter xmlWriter = XmlWriter.Create(sb, xmlWriterSettings))
            {
                xmlWriter.WriteStartDocument(true);
                dataSet.WriteXml(xmlWriter, mode);
                xmlWriter.WriteEndDocument();
            }

            return sb.ToString();
        }

        private SubTaskResult LoadSecurityDataSetByHardware(Guid hardwareId, out SecurityDataSet securityDataSet)
        {
            securityDataSet = null;
            try
            {
                securityDataSet = ConfigurationDataSetComponent.LoadSecurityDataSetByHardware(hardwareId);
            }
            catch (DatabaseException e)
            {
                Logger.LogError("Move hardware failed. Loading data from the database failed. HardwareId: {HardwareId}; Exception: {Exception}", hardwareId, e);
                var taskResult = CreateTaskFailedResponse(60268, VmoResources.VMO60268);
                return SubTaskResult.FailResult(taskResult);
            }

            return SubTaskResult.SuccessResult();
        }

        private SubTaskResult LoadRecorderDeviceLists(
            MoveHardwareTaskCommand cmd,
            ConfigurationDataSet configurationDataSet,
            out HashSet<string> sourceRecorderDeviceIdsBeforeMove,
            out HashSet<string> destinationRecorderDeviceIdsAfterMove)
        {
            // Device ids are compared ignoring case because Guid.ToString and the database strings
            // may differ in case.
            sourceRecorderDeviceIdsBeforeMove = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            destinationRecorderDeviceIdsAfterMove = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

            try
            {
                using (var configurationDataComponent = DataComponentFactory.CreateConfigurationDataComponent())
                {
                    var sourceRecorderDeviceIds = configurationDataComponent.QueryDeviceIdsByRecorder(cmd.SourceRecorderId);
                    foreach (var deviceId in sourceRecorderDeviceIds)
                    {
                        sourceRecorderDeviceIdsBeforeMove.Add(deviceId.ToString());
                    }

                    var destinationRecorderDeviceIds = configurationDataComponent.QueryDeviceIdsByRecorder(cmd.DestinationRecorderId);
                    foreach (var deviceId in destinationRecorderDeviceIds)
                    {
                        destinationRecorderDeviceIdsAfterMove.Add(deviceId.ToString());
                    }

                    // The moved devices are added so the destination list reflects the state after
                    // the move.
                    foreach (var deviceRow in configurationDataSet.Devices)
                    {
                        destinationRecorderDeviceIdsAfterMove.Add(deviceRow.IDDevice);
                    }
                }
            }
            catch (DatabaseException e)
            {
                Logger.LogError("Move hardware failed. Loading data from the database failed. HardwareId: {HardwareId}; Exception: {Exception}", cmd.HardwareId, e);
                var taskResult = CreateTaskFailedResponse(60268, VmoResources.VMO60268);
                return SubTaskResult.FailResult(taskResult);
            }

            return SubTaskResult.SuccessResult();
        }

        private SubTaskResult LoadConfigurationDataSetByHardware(Guid hardwareId, out ConfigurationDataSet configurationDataSet)
        {
            configurationDataSet = null;
            try
            {
                configurationDataSet = ConfigurationDataSetComponent.LoadConfigurationDataSetByHardware(hardwareId);
                return SubTaskResult.SuccessResult();
            }
            catch (DatabaseException e)
            {
                Logger.LogError("Move hardware failed. Loading data from the database failed. HardwareId: {HardwareId}; Exception: {Exception}", hardwareId, e);
                TaskResponseBase taskResult = CreateTaskFailedResponse(60268, VmoResources.VMO60268);
                return SubTaskResult.FailResult(taskResult);
            }
        }

        /// <summary>
        /// If the source has no driver with this number, there is nothing to compare and no warning
        /// is added. Only the first mismatch is reported.
        /// </summary>
        private void CheckForDriverIssues(int driverNumber, Guid sourceRecorderServiceId, Guid destinationRecorderServiceId, MoveHardwareTaskResult result)
        {
            try
            {
                DriverConfigData sourceData = DriverConfigData.QueryByRecordingServerServiceAndNumber(DataComponentFactory, sourceRecorderServiceId, driverNumber);
                if (sourceData != null)
                {
                    DriverConfigData targetData = DriverConfigData.QueryByRecordingServerServiceAndNumber(DataComponentFactory, destinationRecorderServiceId, driverNumber);
                    if (targetData == null)
                    {
                        // Move completed with warnings as the device driver was not found in the target recording server.
                        var warning = new TaskWarning(60298, VmoResources.VMO60298);
                        result.Warnings.Add(warning);
                        return;
                    }

                    if (!string.Equals(sourceData.Version, targetData.Version, StringComparison.Ordinal) ||
                        !string.Equals(sourceData.XmlVersion, targetData.XmlVersion, StringComparison.Ordinal))
                    {
                        // Move completed with warnings as the device driver loaded is not from the same driver version on source and target recording server.
                        var warning = new TaskWarning(60299, VmoResources.VMO60299);
                        result.Warnings.Add(warning);
                        return;
                    }
                }
            }
            catch (DatabaseException)
            {
                // The move has completed (it is done at this point), but the user should be informed that we were unable to verify that the device driver
                // got loaded as it should.
                var warning = new TaskWarning(60300, VmoResources.VMO60300); // Move completed with warnings because we were unable to verify that the device driver was successfully loaded.
                result.Warnings.Add(warning);
            }
        }

        /// <summary>
        /// Check this first as we need to know target recording server id that we use later on.
        /// </summary>
        /// <param name="cmd"></param>
        /// <param name="configuredServices"></param>
        /// <returns></returns>
        private SubTaskResult CheckDestinationRecordingServer(MoveHardwareTaskCommand cmd, ConfiguredServices configuredServices)
        {
            // A recorder in failover is treated as not responding. Configuring it while a failover
            // server runs in its place is refused.
            if (RecorderCommManager.IsRecorderAttachedAndConnectedNotInFailover(cmd.DestinationRecorderId) == false)
            {
                var taskResult = CreateTaskFailedResponse(60261, VmoResources.VMO60261); // Move failed. Destination recording server is not responding.
                return SubTaskResult.FailResult(taskResult);
            }

            // The hot standby only needs to be connected, not out of failover, because it may be
            // the server that is currently active.
            if (configuredServices.DestinationRecorderHotstandbyServiceConfigured &&
                RecorderCommManager.IsRecorderAttachedAndConnected(configuredServices.DestinationRecorderHotstandbyServiceId) == false)
            {
                Logger.LogError("Move hardware failed. Destination hot standby recording server not connected. HardwareId: {HardwareId}; Service id: {ServiceId}", cmd.HardwareId, configuredServices.DestinationRecorderHotstandbyServiceId);
                var taskResult = CreateTaskFailedResponse(60261, VmoResources.VMO60261); // Move failed. Destination recording server is not responding.
                return SubTaskResult.FailResult(taskResult);
            }

            bool isIncompatible = RecorderCommManager.IsRecorderIncompatible(cmd.DestinationRecorderId);
            if (isIncompatible)
            {
                var taskResult = CreateTaskFailedResponse(60262, VmoResources.VMO60262); // Move failed. Destination recording server is incompatible.
                return SubTaskResult.FailResult(taskResult);
            }

            return SubTaskResult.SuccessResult();
        }

        private SubTaskResult CheckSourceRecordingServer(MoveHardwareTaskCommand cmd, ConfiguredServices configuredServices)
        {
            if (cmd.IgnoreSourceRecordingServer)
            {
                // An offline move requires the source to really be disconnected. Otherwise both
                // recorders could record the same hardware.
                bool isSourceNotDisconnected = RecorderCommManager.IsRecorderNotDisconnected(cmd.SourceRecorderId);
                if (isSourceNotDisconnected)
                {
                    var taskResult = CreateTaskFailedResponse(60273, VmoResources.VMO60273); // Move failed. Source recording server is not disconnected.
                    return SubTaskResult.FailResult(taskResult);
                }
            }
            else
            {
                if (RecorderCommManager.IsRecorderAttachedAndConnectedNotInFailover(cmd.SourceRecorderId) == false)
                {
                    var taskResult = CreateTaskFailedResponse(60264, VmoResources.VMO60264); // Move failed. Source recording server is not responding.
                    return SubTaskResult.FailResult(taskResult);
                }

                bool isSourceIncompatible = RecorderCommManager.IsRecorderIncompatible(cmd.SourceRecorderId);
                if (isSourceIncompatible)
                {
                    var taskResult = CreateTaskFailedResponse(60265, VmoResources.VMO60265); // Move failed. Source recording server is incompatible.
                    return SubTaskResult.FailResult(taskResult);
                }

                if (configuredServices.SourceRecorderHotstandbyServiceConfigured &&
                    RecorderCommManager.IsRecorderAttachedAndConnected(configuredServices.SourceRecorderHotstandbyServiceId) == false)
                {
                    Logger.LogError("Move hardware failed. Source hot standby recording server not connected. HardwareId: {HardwareId}; Service id: {ServiceId}", cmd.HardwareId, configuredServices.SourceRecorderHotstandbyServiceId);
                    var taskResult = CreateTaskFailedResponse(60264, VmoResources.VMO60264); // Move failed. Source recording server is not responding.
                    return SubTaskResult.FailResult(taskResult);
                }
            }

            return SubTaskResult.SuccessResult();
        }

        private SubTaskResult QueryServiceIds(MoveHardwareTaskCommand cmd, out ConfiguredServices serviceIds)
        {
            serviceIds = null;

            // Get service ids for recording servers
            try
            {
                using (var dataComponent = DataComponentFactory.CreateConfigurationDataComponent())
                {
                    // With false, a missing service is expected to give Guid.Empty rather than an
                    // exception. The main ids are checked for that below.
                    Guid sourceRecorderServiceId = dataComponent.QueryServiceIdFromRecorderId(cmd.SourceRecorderId, RecordingServerServiceType.Main, false);
                    Guid sourceRecorderHotstandbyServiceId = dataComponent.QueryServiceIdFromRecorderId(cmd.SourceRecorderId, RecordingServerServiceType.Standby, false);
                    Guid destinationRecorderServiceId = dataComponent.QueryServiceIdFromRecorderId(cmd.DestinationRecorderId, RecordingServerServiceType.Main, false);
                    Guid destinationRecorderHotstandbyServiceId = dataComponent.QueryServiceIdFromRecorderId(cmd.DestinationRecorderId, RecordingServerServiceType.Standby, false);
                    serviceIds = new ConfiguredServices(sourceRecorderServiceId, sourceRecorderHotstandbyServiceId, destinationRecorderServiceId, destinationRecorderHotstandbyServiceId);
                }
            }
            catch (DatabaseException e)
            {
                Logger.LogInformation("Move hardware task - Failed to communicate with the database. Exception: {Exception}", e);
                var taskResult = CreateTaskFailedResponse(60268, VmoResources.VMO60268); // Move failed. An error occurred while communicating with the database.
                return SubTaskResult.FailResult(taskResult);
            }

            if (serviceIds.SourceRecorderServiceId == Guid.Empty)
            {
                Logger.LogInformation("Move hardware task - Failed to find the service id for the main source recorder.");
                var taskResult = CreateTaskFailedResponse(60266, VmoResources.VMO60266);
                return SubTaskResult.FailResult(taskResult);
            }

            if (serviceIds.DestinationRecorderServiceId == Guid.Empty)
            {
                Logger.LogInformation("Move hardware task - Failed to find the service id for the main destination recorder.");
                var taskResult = CreateTaskFailedResponse(60263, VmoResources.VMO60263);
                return SubTaskResult.FailResult(taskResult);
            }

            return SubTaskResult.SuccessResult();
        }

        //// ---------------------------------------------------------------
        //// -------------------- Support functions ------------------------
        //// ---------------------------------------------------------------

        /// <summary>
        /// Modifies the data set to act as if the hardware is moved.
        /// </summary>
        /// <param name="dataSet">DataSet</param>
        /// <param name="sourceRecorderId">Source</param>
        /// <param name="destinationRecorderId">Destination</param>
        /// <param name="destinationStorageId">Storage</param>
        /// <param name="deviceTracksWithLiveTableOnSourceRecorder">
        /// List of device/tracks that has live table
        /// on source recorder. They needs to be added on destination recorder.
        /// </param>
        private static void MakeMoveHardwareConfigurationDataSetChange(
            ConfigurationDataSet dataSet,
            Guid sourceRecorderId,
            Guid destinationRecorderId,
            Guid destinationStorageId,
            IEnumerable<DeviceTrackId> deviceTracksWithLiveTableOnSourceRecorder)
        {
            // Move hardware
            var hardware = dataSet.Hardware.Single();
            // Single() requires exactly one hardware row. The caller has already returned early
            // when the count is zero.
            hardware.IDRecorder = destinationRecorderId.ToString();

            // Move any storages
            foreach (ConfigurationDataSet.RecordingStorageDeviceRow storageDeviceRow in dataSet.RecordingStorageDevice)
            {
                // Every storage mapping for the hardware's devices points to the destination
                // storage, whatever the previous storage was.
                storageDeviceRow.recordingstorage_id = destinationStorageId.ToString();
            }

            // Move (and copy) in device_data_distribution table
            foreach (var deviceRow in dataSet.Devices)
            {
                if (RegisteredDeviceType.IsRecordingDeviceType(deviceRow.DeviceType))
                {
                    Guid deviceId = new Guid(deviceRow.IDDevice);
                    var oldDdds = dataSet.DeviceDataDistribution.Where((r) =>
                    {
                        // Rows for the destination recorder are old live-table rows and are
                        // deleted.
                        return new Guid(r.GetRecorderId()) == destinationRecorderId && new Guid(r.GetDeviceId()) == deviceId;
                    });

                    foreach (var ddd in oldDdds)
                    {
                        // If it already exist on target record (maybe live table from before when it was move away from the recorder, without removing the live table data on the target recorder), then
                        // remove it
                        ddd.Delete();
                    }

                    foreach (var deviceTrackId in deviceTracksWithLiveTableOnSourceRecorder.Where((d) => d.DeviceId == deviceId))
                    {
                        // New rows keep the source recorder id. This records that live data for
                        // these tracks still lies on the source, which the source diffgram then
                        // turns into track info.
                        dataSet.DeviceDataDistribution.AddDeviceDataDistributionRow(deviceTrackId.DeviceId.ToString(), sourceRecorderId.ToString(), deviceTrackId.TrackId);
                    }
                }
            }
        }

        /// <summary>
        /// Touches all loaded rows, so that they get an updated timestamp (or are marked as modified) before the
        /// configuration changes are written to the database.
        /// </summary>
        /// <param name="dataSet"></param>
        /// <param name="lastModifiedTimeStamp"></param>
        /// <param name="tablesToIgnore"></param>
        private static void TouchAllLoadedRows(DataSet dataSet, DateTime lastModifiedTimeStamp, IEnumerable<string> tablesToIgnore)
        {
            foreach (DataTable table in dataSet.Tables)
            {
                if (tablesToIgnore.Any((s) => string.Equals(s, table.TableName, StringComparison.Ordinal)))
                {
                    continue;
                }

                // A timestamp column makes the row Modified when set. Tables without one are
                // marked modified explicitly.
                if (table.Columns.Contains("LastModified"))
                {
                    foreach (DataRow row in table.Rows)
                    {
                        row["LastModified"] = lastModifiedTimeStamp;
                    }

                    continue;
                }

                if (table.Columns.Contains("last_modified"))
                {
                    foreach (DataRow row in table.Rows)
                    {
                        row["last_modified"] = lastModifiedTimeStamp;
                    }

                    continue;
                }

                foreach (DataRow row in table.Rows)
                {
                    // Added and Deleted rows must keep their state. SetModified only applies to
                    // Unchanged rows.
                    if (row.RowState == DataRowState.Unchanged)
                    {
                        row.SetModified();
                    }
                }
            }
        }

        /// <summary>
        /// Try to trigger the recording server to process any pending tasks.
        /// </summary>
        /// <param name="recorderId">The recorder to notify.</param>
        private void TryNotifyRecorderProcessPendingTasksAsync(Guid recorderId)
        {
            // Run task async to not affect move hardware tasks duration
            Task.Factory.StartNew(() =>
            {
                // OutOfMemoryException is rethrown. Other failures are only logged, because the
                // move does not depend on this notification.
                try
                {
                    RecorderCommManager.ProcessPendingTasks(recorderId);
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    Logger.LogWarning("Failed to notify recorder about pending tasks. Error: {Exception}", e);
                }
            }, 
            TaskCreationOptions.LongRunning);
        }

        /// <summary>
        /// Creates a diffgram that removes all security data for the hardware.
        /// </summary>
        /// <param name="dataSet">DataSet with the security configuration for the hardware</param>
        /// <returns>The diffgram that was created when all data was removed</returns>
        private static SecurityDataSet CreateSourceRecordingServerSecurityDiffgram(SecurityDataSet dataSet)
        {
            // Remove everything from the security dataset
            SecurityDataSet tmpDataSet = dataSet.Copy() as SecurityDataSet;

            foreach (DataTable table in tmpDataSet.Tables)
            {
                foreach (DataRow row in table.Rows)
                {
                    // Deleting every row makes the diffgram remove all security data for this
                    // hardware on the source.
                    row.Delete();
                }
            }

            SecurityDataSet changes = tmpDataSet.GetChanges();

            return changes;
        }

        private static SecurityDataSet CreateDestinationRecordingServerSecurityDiffgram(SecurityDataSet dataSet)
        {
            // Mark everything in the security dataset as added
            SecurityDataSet tmpDataSet = dataSet.Copy() as SecurityDataSet;
            // Accepting first makes every row Unchanged, since SetAdded only works on Unchanged
            // rows. Every row then becomes an insert on the destination.
            tmpDataSet.AcceptChanges();

            foreach (DataTable table in tmpDataSet.Tables)
            {
                foreach (DataRow row in table.Rows)
                {
                    row.SetAdded();
                }
            }

            SecurityDataSet changes = tmpDataSet.GetChanges();

            return changes;
        }

        private static ConfigurationDataSet CreateSourceRecordingServerConfigurationDiffgram(Guid recorderId, ConfigurationDataSet dataSet, HashSet<string> devicesOnRecorder)
        {
            ConfigurationDataSet tmpDataSet = dataSet.Copy() as ConfigurationDataSet;

            foreach (var row in tmpDataSet.License.ToArray())
            {
                if (row.RowState != DataRowState.Deleted && new Guid(row.IDLicense) != recorderId)
                {
                    row.Delete();
                    // Delete followed by AcceptChanges drops the row without sending a delete.
                    // Only the license of this recorder stays in the diffgram.
                    row.AcceptChanges();     // We need to accept the changes so the DataAdapter doesn't try to delete in the database.  We don't want to delete it since it is used by this server.
                }
            }

            // We need to remove all references to devicedrivers since they are static and will be updated by startup code on target recording server
            // Always remove ALL HardwareDefinitions
            foreach (var row in tmpDataSet.HardwareDefinition.ToArray())
            {
                row.Delete();
            }
            // Accepting the deletes removes the definitions from the diffgram entirely.
            tmpDataSet.HardwareDefinition.AcceptChanges();

            // Get all devices references for this recording server and remove all references from the DB
            foreach (var row in tmpDataSet.DeviceLinks.ToArray())
            {
                // Links between devices that both stay on this recorder are sent as deletes. All
                // other links were accepted and are not sent.
                row.AcceptChanges();
                if (devicesOnRecorder.Contains(row.IDDevice) && devicesOnRecorder.Contains(row.IDDeviceLinked))
                {
                    row.Delete();
                }
            }

            // Evidence locks on tracks distributed to this recorder are removed from the diffgram; all others are deleted
            foreach (ConfigurationDataSet.DeviceTrackEvidenceLockRow row in tmpDataSet.DeviceTrackEvidenceLock.ToArray())
            {
                // Locks on tracks that keep live data on this recorder leave the diffgram
                // silently. All other locks are sent as deletes.
                ConfigurationDataSet.DeviceDataDistributionRow dddRow = tmpDataSet.DeviceDataDistribution.FindByrecorder_idtrack_id(recorderId.ToString(), row.IDTrack);
                if (dddRow != null)
                {
                    row.Delete();
                    row.AcceptChanges();
                }
                else
                {
                    row.Delete();
                }
            }

            // We need to remove all references to trackinfo since they are static and will be updated by startup code on target recorder
            // Always remove ALL trackinfo
            foreach (ConfigurationDataSet.DeviceTrackInfoRow row in tmpDataSet.DeviceTrackInfo.ToArray())
            {
                row.Delete();
            }
            tmpDataSet.DeviceTrackInfo.AcceptChanges();

            // Added distribution rows for this recorder are the live tracks added by
            // MakeMoveHardwareConfigurationDataSetChange. Each gets a track info row so the source
            // still knows its remaining data. FindBy must succeed for both lookups, or the device
            // and track dereferences throw.
            foreach (ConfigurationDataSet.DeviceDataDistributionRow oldDddRow in tmpDataSet.DeviceDataDistribution.Where(ddd2 => ddd2.RowState == DataRowState.Added && new Guid(ddd2.recorder_id) == recorderId))
            {
                ConfigurationDataSet.DevicesRow device = tmpDataSet.Devices.FindByIDDevice(oldDddRow.device_id);
                ConfigurationDataSet.DeviceTrackRow track = tmpDataSet.DeviceTrack.FindByIDTrack(oldDddRow.track_id);
                tmpDataSet.DeviceTrackInfo.AddDeviceTrackInfoRow(recorderId, new Guid(oldDddRow.device_id), oldDddRow.track_id, device.Name, device.DeviceType, track.IDTrackDefinition);
            }

            // All other (=normal) rows we need to delete
            foreach (DataTable table in tmpDataSet.Tables)
            {
                // Do not delete these tables
                if (!string.Equals(table.TableName, tmpDataSet.License.TableName, StringComparison.Ordinal) &&
                    !string.Equals(table.TableName, tmpDataSet.HardwareDefinition.TableName, StringComparison.Ordinal) &&
                    !string.Equals(table.TableName, tmpDataSet.DeviceLinks.TableName, StringComparison.Ordinal) &&
                    !string.Equals(table.TableName, tmpDataSet.DeviceTrackInfo.TableName, StringComparison.Ordinal) &&
                    !string.Equals(table.TableName, tmpDataSet.DeviceTrackEvidenceLock.TableName, StringComparison.Ordinal))
                {
                    foreach (DataRow row in table.Rows)
                    {
                        // Added rows are accepted so the source does not receive inserts meant for
                        // the destination. Everything else loaded for the hardware becomes a
                        // delete.
                        if (row.RowState == DataRowState.Added)
                        {
                            row.AcceptChanges();
                        }
                        else
                        {
                            if (row.RowState != DataRowState.Deleted)
                            {
                                row.Delete();
                            }
                        }
                    }
                }
            }

            // Get the diffgram
            ConfigurationDataSet diffgram = tmpDataSet.GetChanges();

            return diffgram;
        }

        private static ConfigurationDataSet CreateDestinationRecordingServerConfigurationDiffgram(Guid recorderId, ConfigurationDataSet dataSet, HashSet<string> devicesOnRecorder)
        {
            ConfigurationDataSet tmpDataSet = dataSet.Copy() as ConfigurationDataSet;

            foreach (var row in tmpDataSet.License.ToArray())
            {
                if (row.RowState != DataRowState.Deleted && new Guid(row.IDLicense) != recorderId)
                {
                    row.Delete();
                    row.AcceptChanges();     // We need to accept the changes so the DataAdapter doesn't try to delete in the database.  We don't want to delete it since it is used by this server.
                }
            }

            // Also update (=delete old and insert new) the links for all devices we have connection to
            tmpDataSet.DeviceLinks.AcceptChanges();
            foreach (var row in tmpDataSet.DeviceLinks.ToArray())
            {
                if (devicesOnRecorder.Contains(row.IDDevice) && devicesOnRecorder.Contains(row.IDDeviceLinked))
                {
                    row.SetAdded();
                }
            }

            // Deleted distribution rows are restored, so the destination neither deletes them nor
            // sees inserts for them. They are kept to look up tracks that were already distributed
            // here.
            ConfigurationDataSet.DeviceDataDistributionDataTable deletedDdds = (ConfigurationDataSet.DeviceDataDistributionDataTable)tmpDataSet.DeviceDataDistribution.GetChanges(DataRowState.Deleted);
            if (deletedDdds != null)
            {
                deletedDdds.RejectChanges();
            }

            foreach (ConfigurationDataSet.DeviceTrackEvidenceLockRow row in tmpDataSet.DeviceTrackEvidenceLock.ToArray())
            {
                ConfigurationDataSet.DeviceDataDistributionRow deletedDdd = deletedDdds?.FindByrecorder_idtrack_id(recorderId.ToString(), row.IDTrack);
                if (deletedDdd == null)
                {
                    // Add a new evidence lock for tracks that were not distributed to this recorder before
                    tmpDataSet.DeviceTrackEvidenceLock.AddDeviceTrackEvidenceLockRow(row.IDMarkedData, row.IDDevice, row.IDTrack, row.StartTime, row.EndTime);
                }

                row.Delete();        // Delete it anyway to remove it from the diffgram. The diffgram only contains the added rows
                row.AcceptChanges(); // Remove it from ther serverDataSet
            }

            foreach (ConfigurationDataSet.DeviceTrackInfoRow row in tmpDataSet.DeviceTrackInfo.ToArray())
            {
                // Track info for this recorder is sent as a delete, because its live data is now
                // owned by the device again.
                if (row.IDRecorder == recorderId)
                {
                    row.Delete();
                }
                else
                {
                    row.Delete();    // Delete it anyway to remove it from the diffgram. The diffgram only contains the added rows
                    row.AcceptChanges();
                }
            }

            foreach (DataTable table in tmpDataSet.Tables)
            {
                // Do not check these tables, they have already been taken care off
                if (!string.Equals(table.TableName, tmpDataSet.License.TableName, StringComparison.Ordinal) &&
                    !string.Equals(table.TableName, tmpDataSet.DeviceLinks.TableName, StringComparison.Ordinal) &&
                    !string.Equals(table.TableName, tmpDataSet.DeviceTrackInfo.TableName, StringComparison.Ordinal) &&
                    !string.Equals(table.TableName, tmpDataSet.DeviceTrackEvidenceLock.TableName, StringComparison.Ordinal) &&
                    !string.Equals(table.TableName, tmpDataSet.DeviceDataDistribution.TableName, StringComparison.Ordinal))
                {
                    // Accepting first lets SetAdded run, so the whole hardware configuration
                    // arrives on the destination as inserts.
                    table.AcceptChanges();           // All rows are now unchanged !!

                    foreach (DataRow row in table.Rows)
                    {
                        row.SetAdded();
                    }
                }
            }

            ConfigurationDataSet diffgram = tmpDataSet.GetChanges();
            return diffgram;
        }

        /// <summary>
        /// Requests the current license for the recorder from the license manager, after clearing the license caches.
        /// </summary>
        /// <param name="recorderId">The recorder</param>
        /// <returns>byte[] with the recorder license</returns>
        private byte[] RequestRecorderLicense(Guid recorderId)
        {
            byte[] license;
            // The lock ensures that no other license request on this manager runs between clearing
            // the caches and this request.
            lock (LicenseManager)
            {
                Common.Interfaces.Licensing.ILicenseManagerCache ilmc = ServiceContainer.Instance.GetRequiredService<Common.Interfaces.Licensing.ILicenseManagerCache>();
                ilmc.ClearAllCaches();  // Make sure no old license is cached when this request goes to the license manager
                license = LicenseManager.GetRecorderLicense(recorderId);
            }
            return license;
        }

        private SubTaskResult TryCreateHardwareBlock(Guid hardwareId, string sessionId, out int hardwareBlockId)
        {
            hardwareBlockId = 0;

            using (var hardwareConfigDataComponent = DataComponentFactory.CreateHardwareConfigDataComponent())
            {
                try
                {
                    // The block expires after two minutes, so a crash between create and delete
                    // cannot lock the hardware for good.
                    hardwareBlockId = hardwareConfigDataComponent.CreateHardwareBlock(hardwareId, DateTime.UtcNow.AddMinutes(2), "Move hardware", sessionId);
                }
                catch (HardwareUpdateException e)
                {
                    Logger.LogWarning("Move hardware task - Move failed. Error: {ExceptionMessage}", e.Message);
                    var taskResult = CreateTaskFailedResponse(60267, VmoResources.VMO60267);
                    return SubTaskResult.FailResult(taskResult);
                }
                catch (DatabaseException e)
                {
                    Logger.LogWarning("Move hardware task - Move failed. Error: {ExceptionMessage}", e.Message);
                    var taskResult = CreateTaskFailedResponse(60268, VmoResources.VMO60268);
                    return SubTaskResult.FailResult(taskResult);
                }

                return SubTaskResult.SuccessResult();
            }
        }

        private bool TryDeleteHardwareBlock(int hardwareBlockId)
        {
            using (var hardwareConfigDataComponent = DataComponentFactory.CreateHardwareConfigDataComponent())
            {
                try
                {
                    hardwareConfigDataComponent.DeleteHardwareBlock(hardwareBlockId);
                }
                catch (HardwareUpdateException e)
                {
                    Logger.LogWarning("Move hardware task - Failed to remove hardware block. Id: {BlockId}. Error: {ExceptionMessage}", hardwareBlockId, e.Message);
                    return false;
                }
                catch (DatabaseException e)
                {
                    Logger.LogWarning("Move hardware task - Failed to remove hardware block. Id: {BlockId}. Error: {ExceptionMessage}", hardwareBlockId, e.Message);
                    return false;
                }

                return true;
            }
        }

        private void SendUpdatesToRecorders(Guid[] serviceIds, SecurityDataSet changes, ICallContextInfo callContextInfo)
        {
            if (changes == null)
            {
                return;
            }

            // Get a list of active recorders. We will send the data set to all active recorders
            Guid[] activeRecorders = RecorderCommManager.QueryRecorderServiceIds();

            // Find the recorders that we want to send update to
            IEnumerable<Guid> recordersToUpdate = activeRecorders.Where(serviceId => serviceIds.Contains(serviceId));

            foreach (Guid recorderIdToUpdate in recordersToUpdate)
            {
                try
                {
                    RecorderCommManager.UpdateSecurityConfigurationAsync(recorderIdToUpdate, new SecurityConfigurationDto(changes), callContextInfo);
                }
                catch (RecorderCommunication.RecorderNotFoundException)
                {
                    // Just try the next one
                }
                catch (RecorderCommunication.NotSupportedByLegacyRecorderException)
                {
                    // Some recorders are running older binaries and will not support this method.
                    // Just ignore
                }
            }
        }

        private bool SendUpdateSystemConfigurationCommandAndWaitForResponse(Guid[] serviceIds, ConfigurationDataSet changes, ICallContextInfo callContextInfo)
        {
            using (CancellationTokenSource cancellation = new CancellationTokenSource())
            {
                List<Task<ResponseBase>> tasks = new List<Task<ResponseBase>>();
                foreach (var serviceId in serviceIds)
                {
                    var task = SendUpdateSystemConfigurationCommandAndWaitForResponseAsync(serviceId, changes, callContextInfo, cancellation.Token);
                    tasks.Add(task);
                }

                Task[] awaitedTask = tasks.ToArray();
                // No one cancels this token, so the wait lasts until every send ends. Each send
                // ends within about 30 seconds by its own timeout.
                Task.WaitAll(awaitedTask, cancellation.Token);
                foreach (Task<ResponseBase> task in tasks)
                {
                    if ((task.Result is SuccessResponse) == false)
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        private Task<ResponseBase> SendUpdateSystemConfigurationCommandAndWaitForResponseAsync(Guid recordingServerServiceId, ConfigurationDataSet changes, ICallContextInfo callContextInfo, CancellationToken cancellation)
        {
            return Task.Factory.StartNew<ResponseBase>(() =>
            {
                SystemConfigurationDto changesDto = new SystemConfigurationDto(changes);
                var updateSystemConfigurationCommand = new UpdateSystemConfigurationCommand(changesDto);
                using (IMessageManagerResponseCollector collector = MessageManager.SendCommand(recordingServerServiceId, updateSystemConfigurationCommand, callContextInfo))
                {
                    // Only the first response is used, even a heartbeat. Success is returned only
                    // when cancellation happens before the loop starts.
                    while (cancellation.IsCancellationRequested == false)
                    {
                        ResponseBase commandResponse;
                        try
                        {
                            commandResponse = collector.GetNextResponse(TimeSpan.FromSeconds(30));
                        }
                        catch (TimeoutException)
                        {
                            // The recording server didn't respond within the specified time.
                            // We report this back using TimeoutResponse
                            return new TimeoutResponse();
                        }

                        Logger.LogInformation("Move hardware task - Response received. Response: {Response}", commandResponse == null ? "<NULL>" : commandResponse.GetType().Name);

                        return commandResponse; 
                    }
                }

                return new SuccessResponse();
            }, 
            cancellation, 
            TaskCreationOptions.LongRunning, 
            TaskScheduler.Default);
        }

        private SubTaskResult SendPrepareMoveHardwareCommandsAndWaitForResponse(
            MoveHardwareTaskCommand cmd,
            ICallContextInfo callContextInfo,
            IResponseSink responseSink,
            ConfiguredServices serviceIds,
            DateTime taskStartTime,
            ref int taskProgress,
            int maxTaskProgress)
        {
            int lastProgress = 0;
            int taskProgressLocal = taskProgress;
            var progress = new SynchrounousProgress(value =>
            {
                lock (responseSink) // Protect responseSink and lastProgress at the same time, as Report is called from async tasks.
                {
                    // Each heartbeat adds 2, capped at maxTaskProgress. Starting from 35 with a
                    // cap of 60, thirteen heartbeats reach 60 and further ones are not reported.
                    taskProgressLocal = Math.Min(maxTaskProgress, taskProgressLocal + value);
                    if (taskProgressLocal != lastProgress)
                    {
                        responseSink.AddResponse(new TaskProgressResponse(taskStartTime, taskProgressLocal));
                        lastProgress = taskProgressLocal;
                    }
                }
            });

            using (CancellationTokenSource cancellation = new CancellationTokenSource())
            {
                // Send prepare to source recorder (source recorder is not involved in normal offline move)
                Task<SubTaskResult> taskPrepareSourceRecorder = null;
                Task<SubTaskResult> taskPrepareSourceRecorderHotStandby = null;

                // The source and its hot standby are prepared in parallel. Both must succeed.
                taskPrepareSourceRecorder = SendPrepareMoveHardwareCommandAndWaitForResponseAsync(serviceIds.SourceRecorderServiceId, cmd, callContextInfo, progress, cancellation.Token);

                if (serviceIds.SourceRecorderHotstandbyServiceConfigured) // if hot standby is not used, skip it
                {
                    taskPrepareSourceRecorderHotStandby = SendPrepareMoveHardwareCommandAndWaitForResponseAsync(serviceIds.SourceRecorderHotstandbyServiceId, cmd, callContextInfo, progress, cancellation.Token);
                }

                if (taskPrepareSourceRecorderHotStandby == null)
                {
                    taskPrepareSourceRecorder.Wait();
                    taskProgress = taskProgressLocal;
                    return taskPrepareSourceRecorder.Result;
                }
                else
                {
                    int firstTaskFinished = Task.WaitAny(taskPrepareSourceRecorder, taskPrepareSourceRecorderHotStandby);
                    Task<SubTaskResult> taskPrepareCompleted = (firstTaskFinished == 0) ? taskPrepareSourceRecorder : taskPrepareSourceRecorderHotStandby;
                    Task<SubTaskResult> taskPreparePending = (firstTaskFinished == 0) ? taskPrepareSourceRecorderHotStandby : taskPrepareSourceRecorder;

                    if (taskPrepareCompleted.Result.Success == false)
                    {
                        // One of the tasks failed. We cancel the other one too, and then we see what happened
                        cancellation.Cancel();

                        taskProgress = taskProgressLocal;
                        return taskPrepareCompleted.Result;
                    }

                    // Completed OK. The other one must also be OK
                    taskProgress = taskProgressLocal;

                    if (taskPreparePending.Result.Success == false)
                    {
                        return taskPreparePending.Result;
                    }

                    // The main source response is returned even if the standby finished first,
                    // because its live tracks drive the change.
                    return taskPrepareSourceRecorder.Result;
                }
            }
        }

        private Task<SubTaskResult> SendPrepareMoveHardwareCommandAndWaitForResponseAsync(Guid recordingServerServiceId, MoveHardwareTaskCommand cmd, ICallContextInfo callContextInfo, IProgress<int> progress, CancellationToken cancellation)
        {
            return Task.Factory.StartNew<SubTaskResult>(() =>
            {
                // The recorder gets 10 seconds more than this server waits, so this side times out
                // first and reports 60271.
                var prepareMoveHardwareCommand = new PrepareMoveHardwareCommand(cmd.HardwareId, (int)ServerConfig.MoveHardwarePrepareMoveHardwareTimeout.TotalSeconds + 10);
                using (IMessageManagerResponseCollector collector = MessageManager.SendCommand(recordingServerServiceId, prepareMoveHardwareCommand, callContextInfo))
                {
                    while (cancellation.IsCancellationRequested == false)
                    {
                        ResponseBase commandResponse;
                        try
                        {
                            commandResponse = collector.GetNextResponse(ServerConfig.MoveHardwarePrepareMoveHardwareTimeout);
                        }
                        catch (TimeoutException)
                        {
                            Logger.LogInformation("Move hardware task - timeout while waiting for response");
                            var taskResponse = CreateTaskFailedResponse(60271, VmoResources.VMO60271); // Failed to prepare move hardware
                            return SubTaskResult.FailResult(taskResponse);
                        }

                        Logger.LogInformation("Move hardware task - Response received. Response: {Response}", commandResponse == null ? "<NULL>" : commandResponse.GetType().Name);

                        // Heartbeats keep the wait going, and each one moves progress forward.
                        // Other response types are ignored and the wait continues.
                        if (commandResponse is HeartBeatResponse)
                        {
                            progress.Report(2);
                        }
                        else if (commandResponse is PrepareMoveHardwareResponse)
                        {
                            var prepareMoveHardwareResponse = commandResponse as PrepareMoveHardwareResponse;
                            return SubTaskResult.SuccessResult(prepareMoveHardwareResponse);
                        }
                        else if (commandResponse is ErrorResponse)
                        {
                            var taskResponse = CreateTaskFailedResponse(60327, VmoResources.VMO60327); // Failed to prepare move hardware. Move hardware was stopped on the recording server.
                            return SubTaskResult.FailResult(taskResponse);
                        }
                        else if (commandResponse is TimeoutResponse)
                        {
                            // The recording server didn't respond within the specified time.
                            var taskResponse = CreateTaskFailedResponse(60271, VmoResources.VMO60271); // Failed to prepare move hardware
                            return SubTaskResult.FailResult(taskResponse);
                        }
                    }
                }

                return SubTaskResult.CancelledResult();
            }, 
            cancellation, 
            TaskCreationOptions.LongRunning, 
            TaskScheduler.Default);
        }

        private static TaskFailedResponse CreateTaskFailedResponse(int errorCode, string errorText, params string[] arguments)
        {
            var errorTask = new TaskError();
            errorTask.ErrorCode = errorCode;
            errorTask.ErrorText = errorText;
            // Arguments are stored under their position, starting at 0.
            for (int i = 0; i < arguments.Length; i++)
            {
                errorTask.Arguments.Add(i, arguments[i]);
            }
            return new TaskFailedResponse(true, errorTask.ErrorText, errorTask);
        }

        /// <summary>
        /// Used to indicate succes or failure of various sub operations making up a complete Move hardware task.
        /// </summary>
        private class SubTaskResult
        {
            /// <summary>
            /// Returns success or failure of operation.
            /// </summary>
            public bool Success { get; private set; }

            /// <summary>
            /// Error message containing the reason for failure.
            /// </summary>
            public TaskResponseBase TaskResponse { get; private set; }

            /// <summary>
            /// Response from prepare operation, i.e. information about which device/tracks contains live table data.
            /// </summary>
            public PrepareMoveHardwareResponse PrepareMoveHardwareResponse { get; private set; }

            /// <summary>
            /// Create successfull result.
            /// </summary>
            /// <returns></returns>
            public static SubTaskResult SuccessResult()
            {
                return new SubTaskResult() { Success = true, TaskResponse = null, PrepareMoveHardwareResponse = null };
            }

            /// <summary>
            /// Create successfull result.
            /// </summary>
            /// <param name="prepareMoveHardwareResponse">Prepare operation response.</param>
            /// <returns></returns>
            public static SubTaskResult SuccessResult(PrepareMoveHardwareResponse prepareMoveHardwareResponse)
            {
                if (prepareMoveHardwareResponse == null) { throw new ArgumentNullException(nameof(prepareMoveHardwareResponse)); }
                return new SubTaskResult() { Success = true, TaskResponse = null, PrepareMoveHardwareResponse = prepareMoveHardwareResponse };
            }

            /// <summary>
            /// Create cancelled result.
            /// </summary>
            /// <returns></returns>
            public static SubTaskResult CancelledResult()
            {
                return new SubTaskResult() { Success = false, TaskResponse = new TaskStoppedResponse(), PrepareMoveHardwareResponse = null };
            }

            /// <summary>
            /// Create failed result.
            /// </summary>
            /// <param name="taskResponse"></param>
            /// <returns></returns>
            public static SubTaskResult FailResult(TaskResponseBase taskResponse)
            {
                if (taskResponse == null) { throw new ArgumentNullException(nameof(taskResponse)); }
                return new SubTaskResult() { Success = false, TaskResponse = taskResponse, PrepareMoveHardwareResponse = null };
            }
        }
    }
}
