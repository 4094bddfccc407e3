/*
 * Answers the move-hardware wizard's questions about one source recording server and runs the
 * moves through the VmoClient. The source recorder id, the preselected hardware id and the
 * ignore-source flag are fixed at construction and shared by every method. The query methods read
 * recorders, hardware and storages fresh from the repositories by id on each call, and turn any
 * VmoException raised in the call into a MoveHardwareException, so the wizard handles one
 * exception type. MoveHardware starts one server-side task per operation, then polls them every
 * 250 ms and sends progress and results to the caller's handlers until every task has finished and
 * been cleaned up.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using VideoOS.Administration.Client;
using VideoOS.Administration.WpfControls.Wizards.MoveHardware;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Management.Common;
using VideoOS.Management.Common.Tasks;
using VideoOS.Management.VmoClient;
using Device = VideoOS.Common.Integration.Configuration.Device;

namespace VideoOS.Administration.AddIn.RecorderAddIn.MoveHardware
{
    public class MoveHandler : IMoveHandler
    {
        /// <summary>
        /// Client used for every repository lookup, recorder listing and move request.
        /// </summary>
        private readonly VmoClient _vmoClient;
        /// <summary>
        /// The source recorder: the one hardware is moved away from, and the one left out of the
        /// destination lists.
        /// </summary>
        private readonly Guid _recorderId;
        /// <summary>
        /// Hardware chosen before the wizard opened; Guid.Empty means none was chosen.
        /// </summary>
        private readonly Guid _selectedHardwareId;
        /// <summary>
        /// When set, CheckForEdgeJobOnHardware skips the recorder query and answers false, and the
        /// flag is passed on to MoveToRecordingServer with each move.
        /// </summary>
        private readonly Boolean _ignoreSourceRecorder;

        public MoveHandler(VmoClient vmoClient, Guid recorderId, Guid selectedHardwareId, bool ignoreSourceRecorder)
        {
            _vmoClient = vmoClient;
            _recorderId = recorderId;
            _selectedHardwareId = selectedHardwareId;
            _ignoreSourceRecorder = ignoreSourceRecorder;
        }

        /// <summary>
        /// The three GetDetails overloads copy id, name and description into the wizard's detail
        /// types, and are used as Select projections.
        /// </summary>
        private static ObjectDetails GetDetails(RecordingServer server)
        {
            return new ObjectDetails(server.Id, server.Name, server.Description);
        }
        private static ObjectDetails GetDetails(Hardware hardware)
        {
            return new ObjectDetails(hardware.Id, hardware.Name, hardware.Description);
        }
        /// <summary>
        /// Storage details also carry IsDefault, so the wizard can tell which storage is the
        /// recorder's default.
        /// </summary>
        private static StorageDetails GetDetails(RecordingStorage storage)
        {
            return new StorageDetails(storage.Id, storage.Name, storage.Description, storage.IsDefault);
        }

        /// <summary>
        /// Builds the usage figures for one storage. The retention is the largest RetainMinutes
        /// among its archive storages, or the storage's own RetainMinutes when it has none:
        /// archives of 1440 and 10080 minutes give a retention of 7 days. Used space is 0 when no
        /// storage information could be read. MaxSize is scaled by 1024 * 1024, so a MaxSize of 500
        /// becomes 524,288,000.
        /// </summary>
        private static StorageUsage GetStorageUsage(RecordingStorage storage, StorageInformation storageInformation, IEnumerable<ArchiveStorage> archiveStorages)
        {
            int retentionTime;
            if (archiveStorages.Any())
            {
                retentionTime = archiveStorages.Max(a => a.RetainMinutes);
            }
            else
            {
                retentionTime = storage.RetainMinutes;
            }
            return new StorageUsage(storage.Id, TimeSpan.FromMinutes(retentionTime), storageInformation == null ? 0 : storageInformation.UsedSpace, storage.MaxSize * 1024 * 1024);
        }


        /// <summary>
        /// True when the repository returns a recording server for the source recorder id.
        /// </summary>
        public bool CheckPreselectedRecorderAvailable()
        {
            try
            {
                return _vmoClient.Repositories.GetObjectById<RecordingServer>(_recorderId, false) != null;
            }
            catch (VmoException e)
            {
                throw new MoveHardwareException(e.Message, e);
            }
        }

        /// <summary>
        /// False when the source recorder can't be found; otherwise true only when its Hardware
        /// collection contains the preselected hardware id.
        /// </summary>
        public bool CheckPreselectedHardwareAvailable()
        {
            try
            {
                RecordingServer recordingServer = _vmoClient.Repositories.GetObjectById<RecordingServer>(_recorderId, false);
                if (recordingServer != null)
                {
                    return recordingServer.Hardware.Contains(_selectedHardwareId);
                }
                return false;
            }
            catch (VmoException e)
            {
                throw new MoveHardwareException(e.Message, e);
            }
        }

        /// <summary>
        /// False when the source recorder can't be found, or when it has no hardware to move.
        /// </summary>
        public bool CheckPreselectedRecorderHasHardware()
        {
            try
            {
                RecordingServer recordingServer = _vmoClient.Repositories.GetObjectById<RecordingServer>(_recorderId, false);
                if (recordingServer != null)
                {
                    return recordingServer.Hardware.Any();
                }
                return false;
            }
            catch (VmoException e)
            {
                throw new MoveHardwareException(e.Message, e);
            }
        }

        /// <summary>
        /// Applies the same filter as FindDestinationRecorders (any enabled recorder other than the
        /// source), so this check and the list agree; change both together.
        /// </summary>
        public bool CheckDestinationRecordersAvailable()
        {
            try
            {
                return _vmoClient.ManagementServer.RecordingServers.Any(r => r.Id != _recorderId && r.Enabled);
            }
            catch (VmoException e)
            {
                throw new MoveHardwareException(e.Message, e);
            }
        }

        /// <summary>
        /// Reports whether any recording device on the given hardware has an edge-job sequence on
        /// the source recorder.
        /// </summary>
        public bool CheckForEdgeJobOnHardware(Guid hardwareId)
        {
            if (_ignoreSourceRecorder)
                return false;

            Guid sequenceType = CommandApiIDs.SequenceTypeGuids.EdgeJobsInProcess;

            try
            {
                // The proxy for the source recorder is used, because the sequences are stored on
                // the recorder the hardware currently belongs to.
                RecorderApiProxy recorderApiProxy = StaticApp.App.RecorderApiProxies[_recorderId];

                Hardware hardware = _vmoClient.Repositories.GetObjectById<Hardware>(hardwareId, false);

                // Devices whose type isn't a recording device type are skipped, since only these
                // are queried for sequences.
                foreach (VideoOS.Management.VmoClient.Device device in hardware.Devices.Where(d =>RegisteredDeviceType.IsRecordingDeviceType(d.DeviceType.ToBuiltInDeviceType())))
                {
                    // Asks for sequences of the edge-jobs-in-process type over the whole time
                    // range, with a final argument of 1; a single returned entry is enough to
                    // answer true.
                    VideoOS.RecorderWebservice.Shared.SequenceEntry[] sequences = recorderApiProxy.SequencesGet(device.Id, sequenceType, DateTime.MinValue, DateTime.MaxValue, 1);
                    if (0 < sequences.Length)
                    {
                        return true;
                    }
                }

                return false;
            }
            catch (VmoException e)
            {
                throw new MoveHardwareException(e.Message, e);
            }
        }

        /// <summary>
        /// Holds the one preselected id, or is empty when the id is Guid.Empty, so the wizard
        /// starts with nothing selected.
        /// </summary>
        public IEnumerable<Guid> PreselectedHardware
        {
            get
            {
                if (_selectedHardwareId != Guid.Empty)
                {
                    return new[] { _selectedHardwareId };
                }
                else
                {
                    return new Guid[0];
                }
            }
        }

        /// <summary>
        /// Lists the source recorder's hardware, or an empty sequence when the recorder can't be
        /// found.
        /// </summary>
        public IEnumerable<ObjectDetails> FindHardware()
        {
            try
            {
                RecordingServer recordingServer = _vmoClient.Repositories.GetObjectById<RecordingServer>(_recorderId, false);
                if (recordingServer != null)
                {
                    // The projection is deferred, so GetDetails runs only when the caller
                    // enumerates the result.
                    return recordingServer.Hardware.Select(GetDetails);
                }
                return new ObjectDetails[0];
            }
            catch (VmoException e)
            {
                throw new MoveHardwareException(e.Message, e);
            }
        }

        /// <summary>
        /// Enabled recorders other than the source, with the same filter as
        /// CheckDestinationRecordersAvailable.
        /// </summary>
        public IEnumerable<ObjectDetails> FindDestinationRecorders()
        {
            try
            {
                return _vmoClient.ManagementServer.RecordingServers.Where(r => r.Id != _recorderId && r.Enabled).Select(GetDetails);
            }
            catch (VmoException e)
            {
                throw new MoveHardwareException(e.Message, e);
            }

        }

        /// <summary>
        /// Lists the storages of the chosen destination recorder, or an empty sequence when that
        /// recorder can't be found.
        /// </summary>
        public IEnumerable<StorageDetails> FindDestinationStorages(Guid destinationRecorder)
        {
            try
            {
                RecordingServer recordingServer = _vmoClient.Repositories.GetObjectById<RecordingServer>(destinationRecorder, false);
                if (recordingServer != null)
                {
                    return recordingServer.RecordingStorages.Select(GetDetails);
                }
                return new StorageDetails[0];
            }
            catch (VmoException e)
            {
                throw new MoveHardwareException(e.Message, e);
            }
        }

        /// <summary>
        /// Returns null when the storage can't be found.
        /// </summary>
        public StorageUsage FindStorageUsage(Guid storageId)
        {
            try
            {
                RecordingStorage recordingStorage = _vmoClient.Repositories.GetObjectById<RecordingStorage>(storageId, false);
                if (recordingStorage != null)
                {
                    StorageInformation storageInformation = null;
                    ArchiveStorageCollection archiveStorages = recordingStorage.ArchiveStorages;
                    // Failing to read the storage information is ignored, so the usage is still
                    // returned, with used space 0, instead of the whole call failing.
                    try
                    {
                        storageInformation = recordingStorage.GetStorageInformation();
                    }
                    catch (VmoException)
                    {
                    }
                    return GetStorageUsage(recordingStorage, storageInformation, archiveStorages);
                }
            }
            catch (VmoException e)
            {
                throw new MoveHardwareException(e.Message, e);
            }

            return null;
        }

        /// <summary>
        /// Blocks the calling thread until every operation has either succeeded or failed. Each
        /// operation gets its result reported exactly once through resultHandler, and
        /// progressHandler gets the task percentage while a task runs.
        /// </summary>
        public void MoveHardware(
            IEnumerable<MoveOperation> operations,
            IProgress<MoveOperationProgressInfo> progressHandler,
            IResult<MoveOperationResult> resultHandler)
        {
            if (operations == null) throw new ArgumentNullException("operations");
            if (progressHandler == null) throw new ArgumentNullException("progressHandler");
            if (resultHandler == null) throw new ArgumentNullException("resultHandler");

            // Keyed by hardware id, so two operations for the same hardware make Add throw an
            // ArgumentException before any move starts.
            Dictionary<Guid, WorkItem> workItems = new Dictionary<Guid, WorkItem>();
            foreach (MoveOperation operation in operations)
            {
                workItems.Add(operation.HardwareId, new WorkItem(operation));
            }
            while (workItems.Count > 0)
            {
                // A snapshot is iterated because finished items are removed from the dictionary
                // inside the loop, which would break enumeration of its Values.
                List<WorkItem> currentWorkItems = new List<WorkItem>(workItems.Values);
                foreach (WorkItem item in currentWorkItems)
                {
                    try
                    {
                        // The first pass over an item starts its server task; every later pass
                        // refreshes that task and acts on its status.
                        if (item.MoveHardwareTask == null)
                        {
                            Hardware hardware = _vmoClient.Repositories.GetObjectById<Hardware>(item.HardwareId, false);
                            item.MoveHardwareTask = hardware.MoveToRecordingServer(item.Operation.HardwareDestinationRecorderId, item.Operation.HardwareDestinationStorageId, _ignoreSourceRecorder);
                        }
                        else
                        {
                            MoveHardwareTask task = item.MoveHardwareTask;
                            task.Refresh();

                            switch (task.Status)
                            {
                                case AsyncTaskStatus.Failed:
                                    // A failed task reports its error text and ends the item.
                                    resultHandler.Report(MoveOperationResult.ErrorResult(item.Operation, task.ErrorResult.ErrorText));
                                    item.Finish = true;
                                    break;
                                case AsyncTaskStatus.Succeeded:
                                    MoveOperationResult r = MoveOperationResult.SuccessResult(item.Operation);
                                    // Server warnings are copied onto the success result, so a
                                    // move that succeeded with warnings still shows them.
                                    foreach (TaskWarning warning in task.SuccessResult.Warnings)
                                    {
                                        r.Warnings.Add(warning.Message);
                                    }
                                    resultHandler.Report(r);
                                    item.Finish = true;
                                    break;
                                case AsyncTaskStatus.InProgress:
                                    progressHandler.Report(new MoveOperationProgressInfo(item.Operation, MoveOperations.MoveHardware, MoveOperations.MoveHardware, task.PercentCompleted));
                                    break;
                                // An inactive task stays in the dictionary and is polled again on
                                // the next pass.
                                case AsyncTaskStatus.Inactive:
                                    // ignore
                                    break;
                                default:
                                    // Any other status is reported as an error with a placeholder
                                    // text, so the loop still ends.
                                    resultHandler.Report(MoveOperationResult.ErrorResult(item.Operation, "???"));
                                    item.Finish = true;
                                    break;
                            }
                        }
                    }
                    catch (VmoException ex)
                    {
                        resultHandler.Report(MoveOperationResult.ErrorResult(item.Operation, ex.Message));
                        item.Finish = true;
                    }

                    // Finished items are removed first, so even a failed Cleanup leaves the item
                    // out of the next pass.
                    if (item.Finish)
                    {
                        workItems.Remove(item.HardwareId);
                        if (item.MoveHardwareTask != null)
                        {
                            try
                            {
                                item.MoveHardwareTask.Cleanup();
                            }
                            catch (VmoException)
                            {
                            }
                        }
                    }
                }
                // Waits 250 ms between polling passes. Example: with two operations, the first
                // pass starts both tasks, and each later pass, 250 ms apart, refreshes them until
                // both are reported and removed.
                if (workItems.Count > 0)
                {
                    Thread.Sleep(250);
                }
            }

        }

        /// <summary>
        /// State of one move: its operation, its server task (null until started) and whether it is
        /// done. HardwareId is read from the operation, so it always matches the dictionary key.
        /// </summary>
        private class WorkItem
        {
            public Guid HardwareId { get { return Operation.HardwareId; } }
            public MoveOperation Operation { get; private set; }

            public MoveHardwareTask MoveHardwareTask { get; set; }
            public Boolean Finish { get; set; }

            public WorkItem(MoveOperation moveOperation)
            {
                Operation = moveOperation;
                Finish = false;
            }
        }
    }
}
