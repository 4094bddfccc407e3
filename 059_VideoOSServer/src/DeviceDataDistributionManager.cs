/*
 * Removes device data distribution rows whose tracks a recorder reports as having no media, then
 * notifies the recorders involved. A one-shot timer fires 60 seconds after Start, and the callback
 * re-arms it only after a pass finishes, so passes never overlap. Stop and Dispose end the cycle
 * by setting the stop flag or clearing the timer field under the shared lock. Each pass reads all
 * rows, groups them by recorder, asks each recorder by command which of its track ids lack media,
 * and deletes those rows. It then notifies the recorder that now holds the device and the recorder
 * that owned the row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Management.Common;
using VideoOS.Server.RecorderCommunication;
using VideoOS.Server.DataComponents;
using VideoOS.Utilities.Database;

namespace VideoOS.Server
{
    /// <summary>
    /// Start begins the cleanup cycle, and Stop or Dispose ends it; the cancellation source is
    /// released only by Dispose.
    /// </summary>
    internal sealed class DeviceDataDistributionManager : IDisposable
    {
        /// <summary>
        /// This delay is used by Start and by the callback when it re-arms. Each pass therefore
        /// starts 60 seconds after the previous one ends, not on a fixed clock.
        /// </summary>
        private const int SecondsBetweenCleanup = 60;

        // Readonly variables contain thread safe resources. Keep them as readonly.
        private readonly IServerEnvironment environment;
        /// <summary>
        /// Guards the timer field and the stop flag, so the callback's re-arm check cannot
        /// interleave with Stop or Dispose.
        /// </summary>
        private readonly object sync = new object();

        private CancellationTokenSource cancellationTokenSource;
        /// <summary>
        /// Dispose sets this to null, and the callback takes null as a signal not to re-arm.
        /// </summary>
        private Timer cleanupTimer;
        /// <summary>
        /// Stop sets this and nothing clears it. A later Start still arms one pass, but the
        /// callback will not re-arm after that pass.
        /// </summary>
        private bool stop;

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceDataDistributionManager"/> class.
        /// </summary>
        /// <param name="serverEnvironment">The service environment.</param>
        /// <exception cref="System.ArgumentNullException">ServiceEnvironment is missing.</exception>
        public DeviceDataDistributionManager(IServerEnvironment serverEnvironment)
        {
            if (serverEnvironment == null)
            {
                throw new ArgumentNullException(nameof(serverEnvironment));
            }

            environment = serverEnvironment;
            // The timer is created without a due time, so nothing runs until Start calls Change.
            this.cleanupTimer = new Timer(CleanupTimerCallback);
            this.cancellationTokenSource = new CancellationTokenSource();
        }

        #region Public/Internal methods

        /// <summary>
        /// Starts the periodic cleanup of the device data distribution.
        /// </summary>
        public void Start()
        {
            lock (sync)
            {
                environment.Server.Logger.LogDebug("Starting DeviceDataDistributionManager");
                // The infinite period makes this a single firing, which the callback re-arms
                // itself. Calling Start again before it fires just resets the delay.
                cleanupTimer.Change(TimeSpan.FromSeconds(SecondsBetweenCleanup), Timeout.InfiniteTimeSpan);
            }
        }

        /// <summary>
        /// Stops the periodic cleanup of the device data distribution.
        /// Can safely be called multiple times.
        /// </summary>
        public void Stop()
        {
            lock (sync)
            {
                this.stop = true;
                // Disarms any pending firing. A pass already running goes on to its end, but the
                // stop flag keeps it from re-arming.
                this.cleanupTimer.Change(Timeout.Infinite, Timeout.Infinite);
                this.cancellationTokenSource.Cancel();
            }
        }

        private void CleanupTimerCallback(object state)
        {
            try
            {
                environment.Server.Logger.LogDebug("DeviceDataDistributionManager cleanup timer callback called");
                CleanupDeviceDataDistributionForAllRecorders();
            }
            finally
            {
                // Re-arming happens under the lock, so a callback that finishes just after Stop or
                // Dispose cannot undo them.
                lock (sync)
                {
                    if (!stop && cleanupTimer != null)
                    {
                        cleanupTimer.Change(TimeSpan.FromSeconds(SecondsBetweenCleanup), Timeout.InfiniteTimeSpan);
                    }
                }
            }
        }

        /// <summary>
        /// Loops through all recorders and checks if there are any obsolete track id's in device distribution.
        /// </summary>
        private void CleanupDeviceDataDistributionForAllRecorders()
        {
            DeviceDataDistribution[] allEntries;
            try
            {
                // Reads every row in one query. A database failure skips this whole pass, and the
                // next timer firing tries again.
                allEntries = DeviceDataDistribution.QueryDeviceDataDistribution(this.environment.DataComponentFactory);
            }
            catch (GenericSqlException ex)
            {
                this.environment.Server.Logger.LogWarning("Device distribution manager failed to query device data distribution from the database. Exception: {Exception}", ex);
                return;
            }
            catch (DatabaseException ex)
            {
                this.environment.Server.Logger.LogWarning("Device distribution manager failed to query device data distribution from the database. Exception: {Exception}", ex);
                return;
            }
            

            // Group entries by recorder id.
            var entriesByRecorder = allEntries.GroupBy(d => d.RecorderId);

            // Recorders are handled one at a time, and each one's reply is awaited, so a pass can
            // take minutes when several recorders are slow.
            foreach (var grouping in entriesByRecorder)
            {
                // return if the server is closing down
                if (this.environment.Server.IsClosing)
                {
                    // Rows of recorders not yet visited stay until a later pass.
                    return;
                }

                Guid recorderId = grouping.Key;
                var entriesForRecorder = grouping.ToList(); // This might contain more than one entry per recorder and track id.
                CleanupDeviceDataDistributionForRecorder(recorderId, entriesForRecorder);
            }
        }

        /// <summary>
        /// Example: one recorder has rows (T1,D1), (T1,D2) and (T2,D3), so T1, T1 and T2 are sent.
        /// If it answers T1, one delete removes both T1 rows and T2 stays. The log line and the
        /// device lookup use D1 from the first row.
        /// </summary>
        private void CleanupDeviceDataDistributionForRecorder(Guid recorderId, IEnumerable<DeviceDataDistribution> distributionEntries)
        {
            // This projection is lazy; ToArray enumerates it once when the command is built.
            var tracks = distributionEntries.Select(e => e.TrackId);
            // An empty result leaves all rows untouched, and every failure to reach the recorder
            // also comes back empty.
            var tracksToDelete = QueryRecorderForTrackIdsToDelete(recorderId, tracks);

            foreach (var trackIdToDelete in tracksToDelete)
            {
                // Takes the first entry with this track id in the list. Several entries may share
                // it, and the delete below removes them all by recorder and track id.
                var entry = distributionEntries.First(e => e.TrackId == trackIdToDelete);

                try
                {
                    environment.Server.Logger.LogInformation("Deleting device data distribution in SQL. Recorder id: {RecorderId}; Device id: {DeviceId}; Track: {TrackId}", recorderId, entry.DeviceId, entry.TrackId);

                    // The delete runs first. The notifications below run only after it succeeds,
                    // so a failed delete notifies no recorder.
                    DeviceDataDistribution.DeleteDeviceDataDistribution(environment.DataComponentFactory, recorderId, trackIdToDelete);

                    Guid recorderContainingDevice = Guid.Empty;
                    try
                    {
                        // Finds the recorder that currently holds the device, which may differ
                        // from the recorder that owned the row; Guid.Empty means none was found.
                        recorderContainingDevice = ConfigurationDataManager.QueryRecorderIdByDeviceId(this.environment.DataComponentFactory, entry.DeviceId);
                        if (recorderContainingDevice != Guid.Empty)
                        {
                            environment.RecorderCommManager.TryProcessPendingTasksAsync(recorderContainingDevice);
                        }
                        else
                        {
                            environment.Server.Logger.LogWarning("Failed to notify recorder about changed device data distribution. Could not find recorder from device id. Device id: {DeviceId}; Track: {TrackId}", entry.DeviceId, entry.TrackId);
                        }
                    }
                    catch (DatabaseException ex)
                    {
                        // A failed lookup is only logged, and the owning recorder below is still
                        // notified. The logged recorder id is Guid.Empty when the lookup itself
                        // threw.
                        environment.Server.Logger.LogWarning("Failed to notify recorder about changed device data distribution. Recorder id: {RecorderId}; Device id: {DeviceId}; Track: {TrackId}; Exception: {Exception}", recorderContainingDevice, entry.DeviceId, entry.TrackId, ex);
                    }

                    // Notify the responsible recorder that is has data in its queue
                    environment.RecorderCommManager.TryProcessPendingTasksAsync(recorderId);
                }
                catch (VmoServerException ex)
                {
                    environment.Server.Logger.LogWarning("Failed to delete device data distribution entry. Recorder id: {RecorderId}; Device id: {DeviceId}; Track: {TrackId}; Exception: {Exception}", recorderId, entry.DeviceId, entry.TrackId, ex);
                    // A failure on one track is logged and the loop moves on, so one bad row does
                    // not stop the remaining tracks.
                    continue;
                }
                catch (DatabaseException ex)
                {
                    environment.Server.Logger.LogWarning("Failed to delete device data distribution entry. Recorder id: {RecorderId}; Device id: {DeviceId}; Track: {TrackId}; Exception: {Exception}", recorderId, entry.DeviceId, entry.TrackId, ex);
                    continue;
                }
            }
        }

        /// <summary>
        /// Finds entries that should be removed since Recorder reported that they have no media on that track.
        /// </summary>
        /// <param name="recorderId">The recorder this should be asked.</param>
        /// <param name="trackIds">The track id's to stil look for.</param>
        /// <returns>Track id's that should be removed from distribution table.</returns>
        private IEnumerable<Guid> QueryRecorderForTrackIdsToDelete(Guid recorderId, IEnumerable<Guid> trackIds)
        {
            // Maps the recorder id to the service id that commands are addressed to. An empty Guid
            // means the recorder is unknown and is treated as having nothing to delete.
            Guid recorderServiceId = this.environment.RecorderCommManager.QueryRecorderServiceId(recorderId);
            if (recorderServiceId == default(Guid))
            {
                this.environment.Server.Logger.LogDebug("Device data distribution manager. No recorder entry found for recorder. Recorder id: {RecorderId}", recorderId);
                return Enumerable.Empty<Guid>();
            }

            var cmd = new DatabaseOperationCommand();
            // Materializes the track ids once for the command. The caller's lazy sequence is
            // enumerated again later by First.
            cmd.FilterTrackIdsToThoseWithoutMediaOnRecorder(recorderId, trackIds.ToArray());

            var callContext = environment.Server.CreateServerServiceCallContextUserInfo();

            IMessageManagerResponseCollector responses;
            try
            {
                // A missing or legacy recorder makes sending fail. Both cases are logged at debug
                // level and yield no deletions.
                responses = this.environment.MessageManager.SendCommand(recorderServiceId, cmd, callContext);
            }
            catch (RecorderNotFoundException)
            {
                this.environment.Server.Logger.LogDebug("Device data distribution manager. Recorder not found. Recorder id: {RecorderId}", recorderId);
                return Enumerable.Empty<Guid>();
            }
            catch (NotSupportedByLegacyRecorderException)
            {
                this.environment.Server.Logger.LogDebug("Device data distribution manager. Legacy Recorder does not support DatabaseOperationCommands. Recorder id: {RecorderId}", recorderId);
                return Enumerable.Empty<Guid>();
            }

            // The response collector is disposed on every return path, the timeout included.
            using (responses)
            {
                ResponseBase response;
                do
                {
                    try
                    {
                        // Each wait allows two minutes. A heartbeat restarts the wait, so a
                        // recorder that keeps sending heartbeats holds the loop for longer.
                        response = responses.GetNextResponse(TimeSpan.FromMinutes(2));
                    }
                    catch (TimeoutException)
                    {
                        environment.Server.Logger.LogInformation(
                            "Device data distribution manager - timeout while waiting for response for database operation command. Recorder id: {RecorderId}", recorderId);
                        return Enumerable.Empty<Guid>();
                    }

                    this.environment.Server.Logger.LogDebug(
                        "Device data distribution manager - Response received. Recorder id: {RecorderId}; Response: {Response}",
                        recorderId,
                        response == null ? "<NULL>" : response.GetType().Name);
                }
                while (response is HeartBeatResponse);

                // The loop ends on the first response that is not a heartbeat. A null response, or
                // any other type, fails the cast and yields no track ids.
                var databaseResponse = response as DatabaseResponseTrackIdsWithoutMediaOnRecorder;
                if (databaseResponse != null)
                {
                    return databaseResponse.TrackIds;
                }

                return Enumerable.Empty<Guid>();
            }
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            // This flag stays false when the timer is already gone or callbacks do not finish
            // within a minute. In that case the cancellation source is not disposed.
            var doneDisposingListeners = false;

            if (this.cleanupTimer != null)
            {
                using (var done = new ManualResetEvent(false))
                {
                    Timer timer;
                    lock (sync)
                    {
                        // Clearing the field under the lock makes a running callback see null, so
                        // it does not re-arm. A second Dispose finds the field null and skips this
                        // block.
                        timer = this.cleanupTimer;
                        this.cleanupTimer = null;
                    }

                    // Timer.Dispose(WaitHandle) signals the event once queued callbacks have
                    // completed, so the wait below covers a pass still in progress.
                    timer.Dispose(done);
                    doneDisposingListeners = done.WaitOne(TimeSpan.FromMinutes(1));
                }
            }

            // Dispose other resources if all threads are closed.
            if (doneDisposingListeners && this.cancellationTokenSource != null)
            {
                this.cancellationTokenSource.Dispose();
                this.cancellationTokenSource = null;
            }
        }

#endregion Public/Internal methods

        internal static class TestAccessor
        {
            /// <summary>
            /// Runs one pass synchronously on the calling thread, bypassing the timer and the stop
            /// flag.
            /// </summary>
            public static void CleanupAll(DeviceDataDistributionManager instance)
            {
                instance.CleanupDeviceDataDistributionForAllRecorders();
            }
        }
    }
}
