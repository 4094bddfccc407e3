/*
 * Runs the storage and database query named by a DatabaseOperationCommand and reports the result
 * through the response sink. Execute checks the command and refuses the three verify operations on
 * a failover install. It then switches on the operation type: path checks go to the media
 * database, online checks go to the media database manager, disk usage is gathered per device from
 * its tracks, and track filtering asks the database which track tables hold no data. Only the
 * filter keeps state: a running flag behind a lock allows one filter pass per instance at a time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Integration.Command;
using VideoOS.Database;
using VideoOS.Recorder.ObjectModel;

namespace VideoOS.Recorder
{
    internal sealed class DatabaseOperationCommandHandler : CommandHandlerBase
    {
        private IRecorderEnvironment environment;

        private ILogger EngineLogger => environment.EngineLogger;

        private IRecorderInfo RecorderInfo => environment.RecorderInfo;

        private IRecorderConfig RecorderConfig => environment.RecorderConfig;

        private IConfigurationLookupProvider ConfigurationLookupProvider => environment.ConfigurationLookupProvider;

        private IDeviceProvider DeviceProvider => environment.DeviceProvider;

        private IMediaDb MediaDb => environment.MediaDb;

        private IMediaDbManager MediaDbManager => environment.MediaDbManager;


        /// <summary>
        /// Only the call that finds this flag false under filterTrackIdsLock sets it, and that same
        /// call clears it in its finally block.
        /// </summary>
        private bool filterTrackIdsRunning;
        private object filterTrackIdsLock = new object();

        /// <summary>
        /// Initialize instance
        /// </summary>
        /// <param name="environment">Must contain implementations of <see cref="IRecorderInfo"/>, <see cref="IMediaDbManager"/>, <see cref="IConfigurationLookupProvider"/>.</param>
        public DatabaseOperationCommandHandler(IRecorderEnvironment environment)
        {
            // Every service property below dereferences environment, so a null one is refused here
            // rather than failing on first use.
            if (environment == null)
            {
                throw new ArgumentNullException("environment");
            }

            this.environment = environment;
        }

        /// <summary>
        /// Execute command.
        /// </summary>
        /// <param name="command">Command to execute.</param>
        /// <param name="state">Not used.</param>
        /// <param name="responseSink">Sink for responses.</param>
        public override void Execute(CommandBase command, object state, IResponseSink responseSink)
        {
            DatabaseOperationCommand doCommand = command as DatabaseOperationCommand;
            if (doCommand == null)
            {
                throw new ArgumentException("Command/Command handler type mismatch", "command");
            }

            if (responseSink == null)
            {
                throw new ArgumentNullException("responseSink");
            }

            ResponseBase response;

            // On a failover install only the three verify operations are refused with
            // NotSupported. Disk usage and track filtering still reach the switch.
            if (RecorderConfig.FailoverServer.InstalledAsFailoverServer && (
                doCommand.DatabaseOperationType == DatabaseOperation.VerifyPath || doCommand.DatabaseOperationType == DatabaseOperation.VerifyArchiveOnline || doCommand.DatabaseOperationType == DatabaseOperation.VerifyStorageAndArchiveOnline))
            {
                // Failover recording server does not support the below commands as there is no database!
                responseSink.AddResponse(new ErrorResponse((int)DatabaseOperationError.NotSupported, "Failover recording server does not support this command."));
                return;
            }

            // The verify and online operations each produce one response added here. The disk
            // usage and filter operations add their own responses to the sink. Any other operation
            // type throws NotSupportedException instead of responding.
            switch (doCommand.DatabaseOperationType)
            {
                case DatabaseOperation.VerifyPath:
                    response = VerifyPath(doCommand.StorageId, doCommand.Path, doCommand.NewPath);
                    responseSink.AddResponse(response);
                    break;

                case DatabaseOperation.VerifyArchiveOnline:
                    // Archive verification reuses VerifyPath, passing the archive id where a
                    // storage id would go.
                    response = VerifyPath(doCommand.ArchiveId, doCommand.Path, doCommand.NewPath);
                    responseSink.AddResponse(response);
                    break;

                case DatabaseOperation.VerifyStorageAndArchiveOnline:
                    response = VerifyStorageAndArchiveOnline(doCommand.DeviceId, doCommand.StorageId, doCommand.ArchiveId);
                    responseSink.AddResponse(response);
                    break;

                case DatabaseOperation.DiskUsageInformationTablesPerStorage:
                    DiskUsageInformationTablesPerStorage(doCommand.DeviceIds, responseSink);
                    break;

                case DatabaseOperation.FilterTrackIdsToThoseWithoutMediaOnRecorder:
                    FilterTrackIdsToThoseWithoutMediaOnRecorder(doCommand.TrackIds, responseSink);
                    break;

                default:
                    throw new NotSupportedException("Invalid operation type");
            }
        }

        /// <summary>
        /// A null or empty path fails before the database is touched. Otherwise the id is passed in
        /// string form, and a DatabaseException becomes an ErrorResponse carrying its message.
        /// Other exceptions propagate out of Execute.
        /// </summary>
        private ResponseBase VerifyPath(Guid storageId, string storagePath, bool newPath)
        {
            if (string.IsNullOrEmpty(storagePath))
            {
                return new ErrorResponse((int)DatabaseOperationError.PathError, "Invalid path-length");
            }
            try
            {
                MediaDb.VerifyStoragePath(storagePath, storageId.ToString(), newPath);
                return new SuccessResponse();
            }
            catch (DatabaseException ex)
            {
                return new ErrorResponse((int)DatabaseOperationError.VerifyPathDatabaseException, ex.Message);
            }
        }

        private ResponseBase VerifyStorageAndArchiveOnline(Guid deviceId, Guid storageId, Guid archiveId)
        {
            // With all three ids empty, the check covers every storage. Otherwise each non-empty
            // id is checked in the order device, storage, archive, and the first offline one
            // decides the error. Example: an empty deviceId, an online storageId and an offline
            // archiveId give the archive error.
            if (deviceId == Guid.Empty && storageId == Guid.Empty && archiveId == Guid.Empty)
            {
                if (!MediaDbManager.AreAllStoragesOnline())
                    return new ErrorResponse((int)DatabaseOperationError.OnlineCheckFailedStorageOffline, "One or more storages are offline");
            }
            else
            {
                if (deviceId != Guid.Empty && !MediaDbManager.IsStorageOnlineForDevice(deviceId))
                    return new ErrorResponse((int)DatabaseOperationError.OnlineCheckFailedDeviceStorageOffline, "Storage for device is offline");

                if (storageId != Guid.Empty && !MediaDbManager.IsStorageOnline(storageId))
                    return new ErrorResponse((int)DatabaseOperationError.OnlineCheckFailedStorageOffline, "Storage is offline");

                if (archiveId != Guid.Empty && !MediaDbManager.IsArchiveOnline(archiveId))
                    return new ErrorResponse((int)DatabaseOperationError.OnlineCheckFailedArchiveOffline, "Archive is offline");
            }
            return new SuccessResponse();
        }

        /// <summary>
        /// Builds one or more entries per device and sends them all in a single response. A device
        /// whose storage is moving gets a placeholder with ulong.MaxValue for both sizes, an empty
        /// storage id and online false. A device whose storage is offline gets the same
        /// placeholder, but with its storage id. An online device gets one entry per bank holding
        /// its tracks, or a single zero-sized entry marked online when no tables are found.
        /// </summary>
        private void DiskUsageInformationTablesPerStorage(IEnumerable<Guid> deviceIds, IResponseSink responseSink)
        {
            List<DatabaseResponseDiskUsage> allBankInfo = new List<DatabaseResponseDiskUsage>(); // Do not know how many tables exists for each device. 1 or more.
            List<Guid> devicesInErrorState = new List<Guid>();
            foreach (var deviceId in deviceIds)
            {
                try
                {
                    IDevice device = DeviceProvider.GetDevice(deviceId);
                    if (device != null)
                    {
                        if (device.IsStorageMoving)
                        {
                            allBankInfo.Add(new DatabaseResponseDiskUsage(
                                DatabaseOperation.DiskUsageInformationTablesPerStorage,
                                deviceId, ulong.MaxValue, ulong.MaxValue, Guid.Empty, RecorderInfo.RecorderId, false));
                        }
                        else
                        {
                            Guid storageIdFromDb = MediaDbManager.FindStorageIdForDevice(deviceId);

                            if (!MediaDbManager.IsStorageOnline(storageIdFromDb))
                            {
                                allBankInfo.Add(new DatabaseResponseDiskUsage(
                                    DatabaseOperation.DiskUsageInformationTablesPerStorage,
                                    deviceId, ulong.MaxValue, ulong.MaxValue, storageIdFromDb, RecorderInfo.RecorderId, false));
                            }
                            else
                            {
                                // Try to get real values.
                                DatabaseBankInfo[] trackUsageInfo = MediaDb.DiskUsageInformationTables(device.Tracks.Select(t => t.Id).ToArray());
                                if (trackUsageInfo.Any())
                                {
                                    // The storage id is looked up from the bank path only for
                                    // online banks; offline banks get Guid.Empty. A bank with no
                                    // recording server id is reported under this recorder's id.
                                    IEnumerable<DatabaseResponseDiskUsage> databaseResponseDiskUsages = trackUsageInfo.Select(bi => new DatabaseResponseDiskUsage(
                                        DatabaseOperation.DiskUsageInformationTablesPerStorage,
                                        deviceId, bi.UsedSpace, bi.AvailableSpace,
                                        (bi.IsOnline ? ConfigurationLookupProvider.FindRecordingStorageIdFromPath(bi.Path) : Guid.Empty),
                                        (bi.RecordingServerId != Guid.Empty ? bi.RecordingServerId : RecorderInfo.RecorderId), bi.IsOnline));
                                    allBankInfo.AddRange(databaseResponseDiskUsages);
                                }
                                else
                                {
                                    // Did not found any track-tables on device
                                    allBankInfo.Add(new DatabaseResponseDiskUsage(
                                    DatabaseOperation.DiskUsageInformationTablesPerStorage,
                                    deviceId, 0ul, 0ul, storageIdFromDb, RecorderInfo.RecorderId, true));
                                }
                            }
                        }
                    }
                    else
                    {
                        devicesInErrorState.Add(deviceId);
                    }
                }
                catch (MediaDbException)
                {
                    // A null device or a MediaDbException marks just that device as failed, and
                    // the loop moves on. Any other exception ends the whole operation without a
                    // response.
                    devicesInErrorState.Add(deviceId);
                }
            }
            // The Error response is sent only when every device failed. When some devices succeed,
            // the failed ones are simply missing from the list. An empty deviceIds also lands
            // here, because zero failures equals zero devices.
            if (devicesInErrorState.Count == deviceIds.Count())
            {
                // No device with disk usage information found
                responseSink.AddResponse(new DatabaseResponseDiskUsages(DatabaseOperation.DiskUsageInformationTablesPerStorage, DatabaseResponseStatus.Error, "Failed to get disk usage information for devices"));
            }
            else
            {
                responseSink.AddResponse(new DatabaseResponseDiskUsages(DatabaseOperation.DiskUsageInformationTablesPerStorage, allBankInfo.ToArray()));
            }
        }

        /// <summary>
        /// Filter the set of input track IDs to include only those that don't have media data
        /// </summary>
        /// <param name="trackIds"></param>
        /// <param name="responseSink"></param>
        private void FilterTrackIdsToThoseWithoutMediaOnRecorder(IEnumerable<Guid> trackIds, IResponseSink responseSink)
        {
            // A null trackIds throws before the try block, so no response is added in that case.
            if (trackIds == null)
                throw new ArgumentNullException("trackIds");

            List<Guid> trackIdsWithoutData = new List<Guid>();
            // Records whether this call set filterTrackIdsRunning, so the finally block clears the
            // flag only for the call that owns it.
            bool cleanupLock = false;
            // Every path through this try, including each early return, reaches the finally block,
            // which sends a DatabaseResponseTrackIdsWithoutMediaOnRecorder. A call refused because
            // the recorder is not started, or because another filter is running, therefore answers
            // with an empty list.
            try
            {
                // Not a blocking call on client side, so it can be rerun many times.

                // If not Started, then do not run.
                if (!RecorderInfo.IsStarted)
                {
                    return;
                }

                lock (filterTrackIdsLock)
                {
                    // Similar calls may be done by several clients, using same database channel is not good!
                    if (filterTrackIdsRunning)
                    {
                        return;
                    }

                    filterTrackIdsRunning = true;
                    cleanupLock = true;
                }

                // An empty input skips the database entirely, and the finally block sends an empty
                // list.
                if (trackIds.Count() > 0)
                {
                    try
                    {
                        // One channel serves the online check and every TableHasData call in this
                        // pass, and is disposed when the block exits.
                        using (RawDbChannel channel = MediaDb.CreateChannel())
                        {
                            // Only run if all storages are online, otherwise the answer will not be trustworthy
                            if (!MediaDbManager.AreAllStoragesAndArchivesOnline() || !MediaDb.AreAllBanksOnline(channel))
                            {
                                // Returning here sends an empty list through the finally block,
                                // because no track has been checked yet.
                                EngineLogger.LogDebug("Not calling TableHasData as banks are offline");
                                return;
                            }

                            // A HeartBeatResponse is added before each track is checked, so a long
                            // list keeps producing responses while it runs.
                            foreach (var trackId in trackIds)
                            {
                                //Signal to recorder-client not to leave recording-server idle.
                                responseSink.AddResponse(new HeartBeatResponse());

                                try
                                {
                                    // A track is added only when the check returns false. A track
                                    // whose check throws is left out of the result.
                                    bool tableHasData = MediaDb.TableHasData(trackId, true, channel);
                                    if (tableHasData == false)
                                    {
                                        trackIdsWithoutData.Add(trackId);
                                    }
                                }
                                catch (DatabaseException)
                                {
                                    // We cannot do anything if an exception is seen here, so don't log it (TableHasData will keep throwing)
                                    if (!MediaDb.AreAllBanksOnline(channel))
                                    {
                                        // A DatabaseException while all banks are online skips
                                        // just that track. If the banks have gone offline, the
                                        // pass stops, and the tracks found so far are still sent
                                        // by the finally block.
                                        EngineLogger.LogWarning("Unable to call TableHasData as banks are offline");
                                        return;
                                    }
                                }
                            }
                        }
                        return;
                    }
                    catch (DatabaseException ex)
                    {
                        // A DatabaseException outside the per-track catch, such as from
                        // CreateChannel or the online checks, is logged, and the list collected so
                        // far is sent.
                        EngineLogger.LogError("FilterTrackIdsToThoseWithoutMediaOnRecorder failed: {0}", ex.Message.ToString());
                        return;
                    }
                }
            }
            finally
            {
                responseSink.AddResponse(new DatabaseResponseTrackIdsWithoutMediaOnRecorder(trackIdsWithoutData.ToArray()));
                if (cleanupLock)
                {
                    // The flag is cleared under the same lock that set it, so the next filter call
                    // sees the change.
                    lock (filterTrackIdsLock)
                    {
                        filterTrackIdsRunning = false;
                    }
                }
            }
        }
    }
}
