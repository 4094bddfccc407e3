using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Communication;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Server.DataComponents;
using VideoOS.Server.DataComponents.ConfigurationObjects;
using VideoOS.Server.RecorderCommunication;
using VideoOS.Utilities.Database;

namespace VideoOS.Server.CommandHandler
{
    /// <summary>
    /// Recorders has its own version, and will fail to execute commands with later versions.
    /// This command handler will when new Admin Server and DB Server does startup, build a list 
    /// of services that needs updating and then send them new diffgrams for this specific version,
    /// since not all properties can be translated between versions.
    ///
    /// When sending a new 23.1 compability command to the 20.3 command can not be sent since it will fail.
    /// In these cases we wait till DB Migration is done and migration from track id/object ids to marked object id is done and see
    /// if we got a status back saying that the recorders needs updating, and then send one command with the new status.
    /// </summary>
    internal sealed class EvidenceLockOnOldRecorderCommandHandler : VideoOS.Common.Integration.Command.ICommandHandler
    {
        private IServerEnvironment _serverEnvironment;
        private ICallContextInfo _callContextInfo;

        private IServer Server => _serverEnvironment.Server;
        private IServerConfig ServerConfig => _serverEnvironment.ServerConfig;
        private IServerConfigurationLookup ConfigurationLookup => _serverEnvironment.ServerConfigurationLookup;
        private IDataComponentFactory DataComponentFactory => _serverEnvironment.DataComponentFactory;
        private IRecorderCommManager RecorderCommManager => _serverEnvironment.RecorderCommManager;
        private IMessageManager MessageManager => _serverEnvironment.MessageManager;
        private ITaskHandling TaskHandling => _serverEnvironment.TaskHandling;

        private class RecorderServiceEntry
        {
            public RecorderServiceEntry(Int64 taskNo, bool UseVer2Command)
            {
                TaskNo = taskNo;
                this.UseVer2Command = UseVer2Command;
            }
            public Int64 TaskNo { get; set; }
            public bool UseVer2Command { get; }
        }
        private Dictionary<Guid, RecorderServiceEntry> _recorderServices = new Dictionary<Guid, RecorderServiceEntry>();

        public EvidenceLockOnOldRecorderCommandHandler(IServerEnvironment serverEnvironment)
        {
            if (serverEnvironment == null) throw new ArgumentNullException(nameof(serverEnvironment));
            _serverEnvironment = serverEnvironment;
        }

        public VideoOS.Common.Integration.Command.ICommandHandler Clone()
        {
            // The same instance is returned rather than a copy, so all callers share
            // _recorderServices and _callContextInfo.
            return this;
        }

        public void Execute(CommandBase command, object state, IResponseSink responseSink)
        {
            var cmd = command as VideoOS.Common.Integration.Command.EvidenceLockOnOldRecorderCommand2;
            if (cmd == null)
                throw new ArgumentException("Command/Command handler type mismatch", nameof(command));
            // The call context is kept in a field because every command sent later during this run
            // uses it.
            _callContextInfo = state as VideoOS.Common.Integration.ICallContextInfo;
            if (_callContextInfo == null)
                throw new ArgumentException("Object that implements ICallContextInfo expected.", nameof(state));

            // This blocks the calling thread until no old recorders remain or the server is
            // closing, which can take more than 24 hours.
            RunLoopUntilRecordersAreUpdated();

            Server.Logger.LogInformation("EvidenceLockOnOldRecorderCommandHandler: Done monitoring old version recorder services");
        }

        /// <summary>
        /// This handler Runs a loop every WaitTimeInCheckLoop seconds where it will
        /// Quickly scan for old version recorders and populate the _recorderServices dictionary with them.
        ///
        /// Then infinity loop each recorder in that list where it will pass the ServiceId to a method that will
        /// check for any new diffgrams that was not send to this specific recorder
        /// since all recorders will get all diffgrams and not filter anything out.
        /// We will Catch any StatusRecorderRunningAnotherVersionResponse response from those diffgram methods
        /// and used that to make the _recorderServices[serviceId].UseVer2Command flag so that it will send correct commands for that recorder.
        /// Commands sent is only Evidence lock commands so that we are able to map the information.
        ///
        /// Since catching status from recorders and migration will happen at differed times the evidence lock command for that old recorder
        /// may only hit the single recorder a few times under the next 24 hours.
        /// In such case we will expect that to happen but since we can't wait infinity,
        /// we can't have that many conditions for why we whould exit this loop, so we will in nearly all cases run for 24 hours.
        /// The 24 hour is a seperate max time for this loop to run, since we can't predict how long it will take for migration to be done with large DBs
        ///
        /// If there is no recorders with the old version this loop will be finished in seconds.
        /// 
        /// </summary>
        private void RunLoopUntilRecordersAreUpdated()
        {
            //Loop till we can no longer find any recorders with old version recorder version or when 24 hours has passed
            bool loopThuOfDiffgram = true;
            while (loopThuOfDiffgram)
            {
                if (Server.IsClosing)
                    return;

                try
                {
                    // The dictionary is rebuilt from the database on every outer pass, so TaskNo
                    // progress is reset to 0 and recorders upgraded in the meantime drop out.
                    _recorderServices.Clear();

                    //Quickly scan for old version recorders
                    using (var recorderServicesWithOldVersions = DataComponentFactory.CreateRecordingServerComponent())
                    {
                        var oldRecorderServices = recorderServicesWithOldVersions
                            .QueryRecorderServiceVersions()
                            .Where(rsv => new Version(20, 2, 0, 1) <= rsv.Version && rsv.Version < Server.Version) //We can get recorders with later versions than the server
                            .ToList();
                        oldRecorderServices.ForEach(sv => _recorderServices.Add(sv.ServiceId, new RecorderServiceEntry(taskNo: 0, UseVer2Command: sv.Version >= new Version(23, 1, 0, 1))));
                    }

                    Server.Logger.LogInformation("EvidenceLockOnOldRecorderCommandHandler: monitoring {RecorderServices} old version recorder services", _recorderServices.Count());

                    var startTime = DateTime.UtcNow;

                    //Max time this loop will run is 24 hours
                    while (_recorderServices.Any() && DateTime.UtcNow - startTime < TimeSpan.FromHours(24))
                    {
                        // The keys are copied with ToArray because entries can be removed while
                        // the loop runs, both here and inside SendCommandToService.
                        foreach (var serviceId in _recorderServices.Keys.ToArray())
                        {
                            if (Server.IsClosing)
                                return;

                            var recorderCompabilityInfo = RecorderCommManager.GetRecorderCompatibilityStatus(serviceId);
                            // A null status means no status is cached yet, so the recorder is
                            // neither removed nor sent anything and is checked again on the next
                            // pass.
                            if (recorderCompabilityInfo != null)
                            {
                                if (recorderCompabilityInfo.IsConfigurationCompatible)
                                {
                                    _recorderServices.Remove(serviceId);
                                    Server.Logger.LogInformation("EvidenceLockOnOldRecorderCommandHandler: Now monitoring {RecorderServices} old version recorder services", _recorderServices.Count());
                                }
                                else if (recorderCompabilityInfo.Connected)
                                {
                                    // Recorders that are disconnected are left waiting without
                                    // their tasks being touched, so no task is removed while the
                                    // commands cannot be delivered.
                                    ProcessAnyDiffgramsForService(serviceId);
                                }
                            }
                        }

                        // A zero or negative wait turns this into a busy loop with no sleep
                        // between passes.
                        if (ServerConfig.EvidenceLockOldRecorderConfig.WaitTimeInCheckLoop > TimeSpan.Zero)
                        {
                            if (Server.IsClosing)
                                return;
                            System.Threading.Thread.Sleep(ServerConfig.EvidenceLockOldRecorderConfig.WaitTimeInCheckLoop);
                        }
                    }

                    //If recorders still needs updating we can't exit the loop
                    //it will even run forever if they where to ever stream data again someday and the user did not do any evidence locking.
                    //But that should not be a concern, since each iteration only costs a quick lookup in the recorder status cache
                    loopThuOfDiffgram = _recorderServices.Any();
                }
                catch (Exception ex)
                {
                    Server.Logger.LogError("EvidenceLockOnOldRecorderCommandHandler had unexpected error: {Exception}", ex);
                    // After an exception the loop sleeps before rescanning, so a persistent
                    // failure does not spin.
                    if (ServerConfig.EvidenceLockOldRecorderConfig.WaitTimeInCheckLoop > TimeSpan.Zero)
                    {
                        if (Server.IsClosing)
                            break;
                        System.Threading.Thread.Sleep(ServerConfig.EvidenceLockOldRecorderConfig.WaitTimeInCheckLoop);
                    }
                }
            }
        }

        private void ProcessAnyDiffgramsForService(Guid serviceId)
        {
            // Only tasks after the last handled sequence number are fetched, so tasks that are
            // kept are not read again on later passes.
            var taskList = TaskHandling.GetPendingTasks(serviceId, _recorderServices[serviceId].TaskNo);
            foreach (var item in taskList)
            {
                bool taskComplete = false;
                switch (item.TaskType)
                {
                    case ServerTaskTypeDto.ConfigurationTasks:
                        using (var dataSet = ReadDataSet(item.TaskXml))
                        {
                            if (dataSet.DeviceTrackEvidenceLock.Rows.Count > 0)
                            {
                                if (_recorderServices[serviceId].UseVer2Command)
                                    taskComplete = ProcessDiffgramForRecorderVersion2(dataSet, serviceId);
                                else
                                    taskComplete = ProcessDiffgramForRecorderVersion1(dataSet, serviceId);
                            }
                            else
                            {
                                // A configuration task with no evidence lock rows is removed
                                // without being forwarded, since this handler only carries
                                // evidence lock changes.
                                taskComplete = true; //No Evidence lock rows to process.
                            }
                        }
                        break;
                    case ServerTaskTypeDto.CompatibilityCheckTask:
                        // Compatibility check tasks are removed without being sent, so these
                        // recorders never receive them.
                        taskComplete = true; // We dont want to execute this task for old recorders
                        break;
                    default:
                        // Task types this handler does not know are not removed, but TaskNo moves
                        // past them so they are not fetched again; they stay queued for the
                        // recorder.
                        _recorderServices[serviceId].TaskNo = item.SequenceNumber;
                        break;
                }

                //Remove tasks that was executed
                if (taskComplete)
                {
                    TaskHandling.RemoveTask(item.SequenceNumber);
                    // TaskNo only moves forward when a task is handled, so a failed configuration
                    // task leaves TaskNo where it was and is fetched and resent on the next pass.
                    _recorderServices[serviceId].TaskNo = item.SequenceNumber;
                }
                else if (item.TaskType == ServerTaskTypeDto.ConfigurationTasks)
                    break;
            }
        }

        /// <summary>
        /// This method will create commands with the EvidenceLockOnOldRecorderCommand2 class so that old 20.3 recorders can execute them and return status or failure if they are a 23.1 or later recorder
        /// </summary>
        /// <param name="dataSet"></param>
        /// <param name="serviceId"></param>
        /// <returns></returns>
        private bool ProcessDiffgramForRecorderVersion2(ConfigurationDataSet dataSet, Guid serviceId)
        {
            bool result = false;
            foreach (ConfigurationDataSet.DeviceTrackEvidenceLockRow row in dataSet.DeviceTrackEvidenceLock)
            {
                // Convert from row state to CRUD operation
                EvidenceLockOperation operation = EvidenceLockOperation.Create; // default (should not happen)
                // A row's state comes from the diffgram. Rows in other states, such as Unchanged,
                // throw, and the outer catch then logs the error and waits.
                switch (row.RowState)
                {
                    case DataRowState.Added:
                        operation = EvidenceLockOperation.Create;
                        break;
                    case DataRowState.Deleted:
                        operation = EvidenceLockOperation.Delete;
                        break;
                    case DataRowState.Modified:
                        operation = EvidenceLockOperation.Update;
                        break;
                    default:
                        throw new InvalidOperationException("Unexpected row state: " + row.RowState.ToString());
                }

                var cmd = new EvidenceLockOnOldRecorderCommand2()
                {
                    ServerVersion = Server.Version,
                    Operation = operation,
                    IDMarkedData = row.GetIDMarkedData(),
                    IDDevice = new Guid(row.GetIDDevice()),
                    IDTrack = new Guid(row.GetIDTrack()),
                    StartTime = row.GetStartTime(),
                    EndTime = row.GetEndTime(),
                };
                // The rows are sent in order, and the first failure stops the loop, so the task is
                // kept and every row, including those already sent, is resent next time.
                result = SendCommandToService(serviceId, cmd);
                if (!result)//Command failed and diffgram should not be deleted
                    break;
            }
            // If the table had no rows the result stays false, but the caller only comes here when
            // there is at least one row.
            return result;
        }

        /// <summary>
        /// This method will create commands with the 23.1.1-prereleaseversion EvidenceLockOnOldRecorderCommand class so that old 20.3 recorders can execute them
        /// </summary>
        /// <param name="dataSet"></param>
        /// <param name="serviceId"></param>
        /// <returns></returns>
        private bool ProcessDiffgramForRecorderVersion1(ConfigurationDataSet dataSet, Guid serviceId)
        {
            Dictionary<Guid, List<ConfigurationDataSet.DeviceTrackEvidenceLockRow>> deviceEvidenceLockRows =
                    dataSet.DeviceTrackEvidenceLock.GroupBy(g => new Guid(g.GetIDDevice())).ToDictionary(g => g.Key, g => g.ToList());
            try
            {
                foreach (var deviceEvidenceLockRow in deviceEvidenceLockRows)
                {
                    var deviceId = deviceEvidenceLockRow.Key;
                    var edgeTrackId = ConfigurationLookup.QueryDeviceEdgeTrackIdByDeviceId(deviceId);
                    // Devices with no edge track are skipped, and that still counts as success for
                    // the task.
                    if (edgeTrackId == Guid.Empty)
                        continue;

                    //Keep this logic matching with the code for building 'PlaybackStreamerHandler.GetEvidenceLocksFilterFunction2'
                    var trackEvidenceLockRows = deviceEvidenceLockRow.Value.Where(dtel => new Guid(dtel.GetIDTrack()) == deviceId || new Guid(dtel.GetIDTrack()) == edgeTrackId).ToList();
                    if (trackEvidenceLockRows.Any())
                    {
                        var trackEvidenceLockRow = trackEvidenceLockRows.First();

                        // Exactly two matching rows means the lock covers both the device track
                        // and the edge track, so one command sets both flags; any other count goes
                        // through the single-track path, which only looks at the first row.
                        var cmd = trackEvidenceLockRows.Count() == 2 ? CreateCommandV1ForRecorderWith2Tracks(deviceId, edgeTrackId, trackEvidenceLockRow) :
                            CreateCommandV1ForRecorderWith1Track(deviceId, edgeTrackId, trackEvidenceLockRow, serviceId);
                        if (cmd == null)
                            continue;

                        bool result = SendCommandToService(serviceId, cmd);
                        if (!result)
                            return false;
                    }
                }

            }
            catch (VideoOS.Utilities.Database.DatabaseException)
            {
                return false;
            }
            return true;
        }

        private EvidenceLockOnOldRecorderCommand CreateCommandV1ForRecorderWith2Tracks(Guid deviceId, Guid edgeTrackId, ConfigurationDataSet.DeviceTrackEvidenceLockRow firstRow)
        {
            // Convert from row state to CRUD operation
            EvidenceLockOperation operation = EvidenceLockOperation.Create; // default (should not happen)
            switch (firstRow.RowState)
            {
                case DataRowState.Added:
                    operation = EvidenceLockOperation.Create;
                    break;
                case DataRowState.Modified:
                    operation = EvidenceLockOperation.Update;
                    break;
                case DataRowState.Deleted:
                    operation = EvidenceLockOperation.Delete;
                    break;
                default:
                    throw new InvalidOperationException("Unexpected row state: " + firstRow.RowState.ToString());
            }

            var cmd = new EvidenceLockOnOldRecorderCommand()
            {
                ServerVersion = Server.Version,
                Operation = operation,
                IDMarkedData = firstRow.GetIDMarkedData(),
                IDDevice = deviceId,
                IDEdgeTrack = edgeTrackId,
                StartTime = firstRow.GetStartTime(),
                EndTime = firstRow.GetEndTime(),

                UseDeviceTrack = operation != EvidenceLockOperation.Delete,
                UseEdgeTrack = operation != EvidenceLockOperation.Delete
            };
            return cmd;
        }

        private EvidenceLockOnOldRecorderCommand CreateCommandV1ForRecorderWith1Track(Guid deviceId, Guid edgeTrackId, ConfigurationDataSet.DeviceTrackEvidenceLockRow firstRow, Guid serviceId)
        {
            var trackId = new Guid(firstRow.GetIDTrack());

            // Convert from row state to CRUD operation
            bool useDeviceTrack = false;
            bool useEdgeTrack = false;
            EvidenceLockOperation operation = EvidenceLockOperation.Create; // default (should not happen)
            // Any row state other than Added, Modified or Deleted keeps Create with both flags
            // false and does not throw, unlike the other builders.
            switch (firstRow.RowState)
            {
                case DataRowState.Added:
                    operation = EvidenceLockOperation.Create;
                    useDeviceTrack = trackId == deviceId;
                    useEdgeTrack = trackId == edgeTrackId;
                    break;
                case DataRowState.Modified:
                    operation = EvidenceLockOperation.Update;
                    useDeviceTrack = trackId == deviceId;
                    useEdgeTrack = trackId == edgeTrackId;
                    break;
                case DataRowState.Deleted:
                    // A service with no matching recorder returns null, and the caller skips that
                    // device without sending anything and without failing the task.
                    var recorderId = ConfigurationLookup.FindRecorderIdFromServiceId(serviceId);
                    if (recorderId == Guid.Empty)
                        return null;
                        
                    var dataDistribution = ConfigurationLookup.QueryDeviceDataDistribution(deviceId, recorderId);
                    bool dataDistributionContainsDeviceTrack = dataDistribution.Any(dd => dd.TrackId == deviceId);
                    bool dataDistributionContainsEdgeTrack = dataDistribution.Any(dd => dd.TrackId == edgeTrackId);

                    //Keep this logic matching with the code in 'PlaybackStreamerHandler.GetEvidenceLocksFilterFunction'
                    bool metadataIsOnSameTrackAsVideo =
                        trackId == deviceId ? dataDistributionContainsEdgeTrack : dataDistributionContainsDeviceTrack;

                    // When the other track still carries the lock, the delete becomes an Update
                    // that keeps only the other track flagged. For example, deleting the
                    // device-track row while the edge track is distributed gives UseDeviceTrack
                    // false and UseEdgeTrack true.
                    if (metadataIsOnSameTrackAsVideo)
                    {
                        operation = EvidenceLockOperation.Update;
                        useDeviceTrack = trackId != deviceId;
                        useEdgeTrack = trackId != edgeTrackId;
                    }
                    else
                    {
                        operation = EvidenceLockOperation.Delete;
                        useDeviceTrack = false;
                        useEdgeTrack = false;
                        break;
                    }
                    break;
            }

            var cmd = new EvidenceLockOnOldRecorderCommand()
            {
                ServerVersion = this.Server.Version,
                Operation = operation,
                IDMarkedData = firstRow.GetIDMarkedData(),
                IDDevice = deviceId,
                IDEdgeTrack = edgeTrackId,
                StartTime = firstRow.GetStartTime(),
                EndTime = firstRow.GetEndTime(),
                UseDeviceTrack = useDeviceTrack,
                UseEdgeTrack = useEdgeTrack
            };
            return cmd;
        }

        private bool SendCommandToService(Guid serviceId, CommonCommandBase cmd)
        {
            ResponseBase response = new FailResponse();
            try
            {
                IMessageManagerResponseCollector collector;
                // The exact type is checked so the right typed SendCommand overload is chosen for
                // each command class.
                if (cmd.GetType() == typeof(EvidenceLockOnOldRecorderCommand2))
                    collector = MessageManager.SendCommand(serviceId, (EvidenceLockOnOldRecorderCommand2)cmd, _callContextInfo);
                else
                    collector = MessageManager.SendCommand(serviceId, (EvidenceLockOnOldRecorderCommand)cmd, _callContextInfo);

                // A response slower than 60 seconds raises TimeoutException, which leaves the
                // FailResponse and the task is retried.
                response = collector.GetNextResponse(TimeSpan.FromSeconds(60));
            }
            catch (TimeoutException)//Not normal, but can happen if we for some reason start up before recorders, and situation will change to can work correct shortly
            { }
            catch (RecorderNotFoundException)//Not normal, but can happen if we for some reason start up before recorders, and situation will change to can work correct shortly
            { }
            catch (NotSupportedByLegacyRecorderException nslr)//Should not happen since we wait till migration is done to start this loop
            {
                Server.Logger.LogError("EvidenceLockOnOldRecorderCommandHandler had unexpected error, removing ServiceId {ServiceId}: {Exception}", serviceId, nslr);
                // Removing the service here means no more tasks are sent to it until the next
                // outer rescan adds it back.
                _recorderServices.Remove(serviceId);
            }
            // Only a SuccessResponse counts as done. Any other response, or any caught exception,
            // keeps the task pending.
            return response is SuccessResponse;
        }

        /// <summary>
        /// Create a Dataset object from the DiffGram XML, caller should call Dispose() method.
        /// </summary>
        /// <param name="dataSetXml">DataSet Xml in DiffGram format</param>
        /// <returns>ConfigurationDataSet object, caller should call Dispose() method</returns>
        private static ConfigurationDataSet ReadDataSet(String dataSetXml)
        {
            var ds = new ConfigurationDataSet();
            try
            {
                using (var sr = new System.IO.StringReader(dataSetXml))
                {
                    using (XmlReader reader = XmlReader.Create(sr))
                    {
                        // Reading in DiffGram mode keeps each row's RowState, and the row state is
                        // what the command builders turn into Create, Update or Delete.
                        ds.ReadXml(reader, XmlReadMode.DiffGram);//diffgram : include changes (Added and Modified rows)
                    }
                }
            }
            catch
            {
                ds?.Dispose();
                throw;
            }
            return ds;
        }
    }
}
