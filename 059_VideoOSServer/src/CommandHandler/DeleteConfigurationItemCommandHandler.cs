/*
 * Deletes hardware, recording servers or device groups from the configuration dataset, then sends
 * only the resulting changes through the local command processor to be stored. Execute checks its
 * arguments and passes the command to ProcessCommand. ProcessCommand picks a delete routine by
 * comparing the command's table type name with three table names from ConfigurationManager. The
 * hardware and recorder routines wrap their work in BeginLoadData and EndLoadData, and they load
 * the recorder's related rows before removing anything. Heartbeat responses go to the caller while
 * the deletes run and while the update command is awaited.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Plugins;

namespace VideoOS.Server.CommandHandler
{
    /// <summary>
    /// Handles Command messages from the Command Processor
    /// </summary>
    internal sealed class DeleteConfigurationItemCommandHandler : ICommandHandler
    {
        /// <summary>
        /// Kept for the two properties below, which read the local command processor and the
        /// configuration lookup from the environment on each access rather than storing them.
        /// </summary>
        private IServerEnvironment _serverEnvironment;
        private IConfigurationDataSetLoader _dataSetLoader;
        private ILocalCommandProcessor LocalCommandProcessor => _serverEnvironment.LocalCommandProcessor;
        private IServerConfigurationLookup ServerConfigurationLookup => _serverEnvironment.ServerConfigurationLookup;

        public DeleteConfigurationItemCommandHandler(IServerEnvironment serverEnvironment, IConfigurationDataSetLoader dataSetLoader)
        {
            _serverEnvironment = serverEnvironment;
            _dataSetLoader = dataSetLoader;
        }
        /// <summary>
        /// Clone the CommandHandler
        /// </summary>
        /// <returns>CommandHander</returns>
        public ICommandHandler Clone()
        {
            // Returns this same instance rather than a copy, so anything that clones the handler
            // shares both fields.
            return this;
        }

        /// <summary>
        /// Execute the command
        /// </summary>
        /// <param name="command">The command to execute. Must be a <code><see cref="DeleteConfigurationItemCommand"/></code>.</param>
        /// <param name="state">State object that contains an <see cref="ICallContextInfo"/> object.</param>
        /// <param name="responseSink">The <code><see cref="IResponseSink"/></code> that will receive the response</param>
        public void Execute(CommandBase command, object state, IResponseSink responseSink)
        {
            // Each check throws instead of adding a failure response, so a wrong command type, a
            // state without a call context or a null sink never reaches ProcessCommand.
            if (command as DeleteConfigurationItemCommand == null)
            {
                throw new ArgumentException("Command/Command handler type mismatch", "command");
            }

            if (!(state is ICallContextInfo callContextInfo))
            {
                throw new ArgumentException("Object that implements ICallContextInfo expected.", "state");
            }

            if (responseSink == null)
            {
                throw new ArgumentNullException("responseSink", "A response sink was not passed to the Execute() method.");
            }

            // The result can be null when the update command gives no further response; either way
            // it is added to the sink as the final response.
            ResponseBase response = this.ProcessCommand((DeleteConfigurationItemCommand)command, callContextInfo, responseSink);
            responseSink.AddResponse(response);
        }

        /// <summary>
        /// The command handler
        /// </summary>
        private ResponseBase ProcessCommand(DeleteConfigurationItemCommand cmd, ICallContextInfo callContextInfo, IResponseSink responseSink)
        {
            // With no ids there is nothing to delete, so success is returned before a
            // ConfigurationManager is created or any update command is sent.
            if (cmd.PrimaryIds == null || cmd.PrimaryIds.Count() == 0)
            {
                return new SuccessResponse();
            }

            using (ConfigurationManager configManager = new ConfigurationManager(_dataSetLoader))
            {
                ConfigurationDataSet configDataSet;
                // Sends heartbeats to the sink while the in-memory deletes and loading run; the
                // timer is disposed before the update command is sent.
                using (new SendHeartbeatResponseTimer(enable: true, responseSink))
                {
                    // Table types are matched by exact string comparison with the table names, for
                    // example HardwareDataTable; any other name throws ArgumentException.
                    if (cmd.TableTypeName == ConfigurationManager.HardwareDataTable.ToString())
                    {
                        try
                        {
                            // The concurrency exception is raised when a hardware item belongs to
                            // a recorder other than the one in SecondaryIds[0]; it becomes an
                            // ExceptionResponse and no changes are sent.
                            DeleteHardware(cmd, configManager);
                        }
                        catch (DatabaseConcurrencyException e)
                        {
                            return new ExceptionResponse(e);
                        }
                    }
                    else if (cmd.TableTypeName == ConfigurationManager.RecordersDataTable.ToString())
                    {
                        // When the evidence-lock check refuses, the error response is returned at
                        // once, before GetChanges, so recorders already removed in memory for
                        // earlier ids are never sent.
                        if(!DeleteRecorders(cmd, configManager, out ResponseBase errorResponse))
                        {
                            return errorResponse;
                        }                                                
                    }
                    else if (cmd.TableTypeName == ConfigurationManager.DeviceGroupsDataTable.ToString())
                    {
                        DeleteDeviceGroups(cmd, configManager);
                    }
                    else
                    {
                        throw new ArgumentException("DeleteConfigurationItemCommandHandler: TableType not supported.", "command");
                    }

                    // GetChanges keeps only the rows changed since loading, so the update command
                    // carries just the removals and the rows they touched.
                    configDataSet = configManager.Dataset.GetChanges();
                }

                ConfigurationManagerDataTransferObject configManagerDto = new ConfigurationManagerDataTransferObject(configDataSet);
                // PersistChanges asks for the update to be saved; SendHeartbeat lets the processor
                // report progress as HeartBeatResponse items while it works.
                var localCmd = new UpdateConfigurationManagerCommand(configManagerDto) { PersistChanges = true, SendHeartbeat = true };
                var collector = LocalCommandProcessor.ProcessCommandAsync(localCmd, callContextInfo);
                ResponseBase response;
                do
                {
                    // Waits up to 60 seconds for each response; heartbeats keep the loop going,
                    // and the first other response, or null, ends it.
                    response = collector.GetNextResponse(TimeSpan.FromSeconds(60));
                    // A heartbeat is forwarded after every response, including the final one, so
                    // the caller sees activity on the last pass too.
                    responseSink.AddResponse(new HeartBeatResponse());
                } while (response is HeartBeatResponse); // Exit on null to let the caller handle a missing response.
                return response;
            }
        }

        /// <summary>
        /// SecondaryIds[0] must hold the recorder id and PrimaryIds the hardware ids; a malformed
        /// string makes the Guid constructor throw FormatException.
        /// </summary>
        private static void DeleteHardware(DeleteConfigurationItemCommand cmd, ConfigurationManager configurationManager)
        {
            configurationManager.BeginLoadData();
            Guid recorderId = new Guid(cmd.SecondaryIds[0]);
            List<Guid> hardwareIds = cmd.PrimaryIds.Select(id => new Guid(id)).ToList();
            // Extra rows are loaded only when there is more than one hardware id: the recorder's
            // devices, hardware definitions, motion plugin entries and privacy masks of its
            // cameras, and track items of its recording devices. A single id skips this loading.
            if (hardwareIds.Count > 1)
            {
                // The indexer is used directly, so the recorder id must exist in the dataset.
                var recorder = configurationManager.Recorders[recorderId];
                recorder.EnsureDevicesLoaded();
                Guid[] hardwareIdsOnRecorder = recorder.Hardware.Select(h => h.ID).ToArray();
                configurationManager.EnsureHardwareDefinitionLoadedByHardware(hardwareIdsOnRecorder);
                Guid[] recorderDeviceIds = recorder.Hardware.SelectMany(h => h.Devices)
                        .Where(d => d.DeviceType == "Camera")
                        .Select(d => d.ID).ToArray();
                configurationManager.EnsureRecorderPluginDeviceLoadedByRecorderPluginIdAndDeviceIds(WellKnownPluginIds.MotionPluginId, recorderDeviceIds);
                configurationManager.EnsureDevicePrivacyMaskItemsLoaded(recorderDeviceIds);
                var cameraDeviceIds = recorder.Hardware.SelectMany(h => h.Devices)
                        .Where(d => RegisteredDeviceType.IsRecordingDeviceType(d.DeviceType))
                        .Select(d => d.ID).ToArray();
                configurationManager.EnsureDeviceTrackItemsLoaded(cameraDeviceIds);
            }

            DeleteHardware(configurationManager, recorderId, hardwareIds);
            configurationManager.EndLoadData();
        }

        /// <summary>
        /// Removes each hardware item that is found from its recorder's Hardware collection; ids
        /// with no hardware, or hardware with no recorder, are skipped without error.
        /// </summary>
        private static void DeleteHardware(ConfigurationManager configurationManager, Guid recorderId, IEnumerable<Guid> hardwareIds)
        {
            foreach (Guid hardwareId in hardwareIds)
            {
                IPHardware hardware = configurationManager.FindHardwareByHardwareId(hardwareId);
                if (hardware != null)
                {
                    VideoOS.Common.Integration.Configuration.Recorder recorder = hardware.Recorder;
                    if (recorder != null)
                    {
                        // Example: ids H1 and H2 with recorder R. If H2 now belongs to recorder S,
                        // H1 is already removed in memory, but the exception stops the loop and
                        // the whole delete is reported as a concurrency failure.
                        if (recorder.ID != recorderId)
                        {
                            throw new DatabaseConcurrencyException();
                        }
                        recorder.Hardware.Remove(hardware);
                    }
                }
            }
        }

        /// <summary>
        /// Ids with no matching group are skipped; a nested group is removed from its parent's
        /// collection, a top-level group from the manager's root collection.
        /// </summary>
        private static void DeleteDeviceGroups(DeleteConfigurationItemCommand cmd, ConfigurationManager configurationManager)
        {
            foreach (string deviceGroupId in cmd.PrimaryIds)
            {
                DeviceGroup deviceGroup = configurationManager.FindDeviceGroupByDeviceGroupId(new Guid(deviceGroupId));
                if (deviceGroup != null)
                {
                    if (deviceGroup.Parent == null)
                    {
                        configurationManager.DeviceGroups.Remove(deviceGroup);
                    }
                    else
                    {
                        deviceGroup.Parent.DeviceGroups.Remove(deviceGroup);
                    }
                }
            }
        }

        /// <summary>
        /// Delete recorder
        /// </summary>
        /// <returns>True on success, false on error</returns>
        private bool DeleteRecorders(DeleteConfigurationItemCommand cmd, ConfigurationManager configurationManager, out ResponseBase errorResponse)
        {
            // Handles recorders in command order. Unless the user accepted deleting
            // evidence-locked data, the first recorder with locked device data stops the loop with
            // a false result and an error response naming that recorder.
            configurationManager.BeginLoadData();
            foreach (string recorderIdAsString in cmd.PrimaryIds)
            {
                Guid recorderId = new Guid(recorderIdAsString);
                if (!cmd.UserAcceptedToDeleteEvidenceLockedData)
                {
                    if (ServerConfigurationLookup.RecorderHasLockedDeviceDataDistribution(recorderId))
                    {
                        var recorderName = ServerConfigurationLookup.FindRecorderDisplayName(recorderId);
                        errorResponse = EvidenceLockFailedRemoveResponse.CreateRemoveRecordingServerFailedResponse(recorderName);
                        return false;
                    }
                }
                // The indexer requires the recorder id to exist; the same set of related rows that
                // DeleteHardware loads for several hardware ids is loaded here before the recorder
                // is removed.
                var recorder = configurationManager.Recorders[recorderId];
                recorder.EnsureDevicesLoaded();
                Guid[] hardwareIdsOnRecorder = recorder.Hardware.Select(h => h.ID).ToArray();
                configurationManager.EnsureHardwareDefinitionLoadedByHardware(hardwareIdsOnRecorder);

                Guid[] recorderDeviceIds = recorder.Hardware.SelectMany(h => h.Devices)
                        .Where(d => d.DeviceType == "Camera")
                        .Select(d => d.ID).ToArray();
                configurationManager.EnsureRecorderPluginDeviceLoadedByRecorderPluginIdAndDeviceIds(WellKnownPluginIds.MotionPluginId, recorderDeviceIds);
                configurationManager.EnsureDevicePrivacyMaskItemsLoaded(recorderDeviceIds);
                
                var cameraDeviceIds = recorder.Hardware.SelectMany(h => h.Devices)
                        .Where(d => RegisteredDeviceType.IsRecordingDeviceType(d.DeviceType))
                        .Select(d => d.ID)
                        .ToArray();
                configurationManager.EnsureDeviceTrackItemsLoaded(cameraDeviceIds);
                
                // Removal is by id from the Recorders collection; the method ends loading and
                // returns true only after every recorder has passed the lock check and been
                // removed.
                configurationManager.Recorders.Remove(recorderId);
            }

            configurationManager.EndLoadData();
            errorResponse = null;
            return true;
        }
    }
}
