/*
 * Schedules and runs jobs that copy media from device-side storage into the local media database,
 * and records recorder run periods so callers can tell when the recorder was down. A job waits in
 * registeredJobs, runs on a thread pool while it is in runningJobs (one per device), then lands in
 * finishedJobs. Hardware limits, retry times and device state decide when a waiting job may start.
 * A running job streams frames for its durations into the ranges the media database offers, and
 * reports progress and per-task results as events. Self re-arming timers prune devices, start jobs
 * and save state to XML files, and _lock guards all shared state.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;

using Microsoft.Extensions.Logging;

using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Definition;
using VideoOS.Common.Integration.Drivers;
using VideoOS.Common.Integration.Media;
using VideoOS.Common.Integration.Threading;
using VideoOS.Common.Media;
using VideoOS.Common.Telemetry;
using VideoOS.Database;
using VideoOS.IO.Drivers;
using VideoOS.Platform.Primitives;
using VideoOS.Recorder.ObjectModel;
using Action = System.Action;
using LogLevel = Microsoft.Extensions.Logging.LogLevel;

namespace VideoOS.Recorder.EdgeStorage
{
    /// <summary>
    /// Reached as a single process-wide object through Instance. Public queries take the reader
    /// lock and every change to the job dictionaries takes the writer lock, because the timers, the
    /// thread pool and callers all touch the same collections.
    /// </summary>
    internal sealed class EdgeStorageManager : IEdgeStorageManager
    {
        #region singleton
        private static object instanceSync = new object();
        private static volatile EdgeStorageManager instance = null;
        /// <summary>
        /// Double-checked creation: the unlocked read of the volatile field returns quickly once
        /// the object exists, and the second check inside the lock stops two racing first callers
        /// from each building a manager.
        /// </summary>
        public static EdgeStorageManager Instance
        {
            get
            {
                if (instance != null)
                    return instance;

                lock (instanceSync)
                {
                    if (instance == null)
                    {
                        instance = new EdgeStorageManager();
                    }
                }

                return instance;
            }
        }
        #endregion

        /// <summary>
        /// Shared by the manager and by every EdgeStorageJob's log helpers, so all job lines go to
        /// the same category.
        /// </summary>
        public static readonly ILogger Logger = Telemetry.ProcessLoggerFactoryInstance.CreateLogger("EdgeStorage");

        /// <summary>
        /// The period of this recorder run. Start adds it to recorderSequences. The check timer and
        /// Stop refresh its LastRegisteredTime, so the saved file holds roughly when the run last
        /// was alive even if the process ends without Stop.
        /// </summary>
        private RecorderSequence currentRecorderSequence;
        private EdgeStorageLimitsManager edgeStorageLimitsManager;
        private EasyReaderWriterLock _lock = new EasyReaderWriterLock();
        /// <summary>
        /// The key is the device id. An empty list is always removed together with its key, so
        /// every key has at least one waiting job, which EnsureJobRunning relies on when it calls
        /// First() on each list.
        /// </summary>
        private Dictionary<Guid, List<EdgeStorageJob>> registeredJobs = new Dictionary<Guid, List<EdgeStorageJob>>(); // Each job has a single device, must be maintained in start-time-order
        /// <summary>
        /// EnsureJobRunning never starts a second job for a device that already has one here, so
        /// the dictionary Count equals the number of running jobs.
        /// </summary>
        private Dictionary<Guid, List<EdgeStorageJob>> runningJobs = new Dictionary<Guid, List<EdgeStorageJob>>();  // Each job has a single device
        /// <summary>
        /// Completed, failed, stopped and rejected jobs, kept per device for GetFinishedSequences.
        /// They are persisted to their own file and trimmed by CleanUpJobs and by the check timer.
        /// </summary>
        private Dictionary<Guid, List<EdgeStorageJob>> finishedJobs = new Dictionary<Guid, List<EdgeStorageJob>>(); // Each job has a single device
        /// <summary>
        /// One entry per recorder run: runs loaded from disk plus the current one.
        /// CheckTimer_Callback drops old runs that ended before every known device's last frame.
        /// </summary>
        private List<RecorderSequence> recorderSequences = new List<RecorderSequence>();
        /// <summary>
        /// Each entry holds the newest frame time seen from an enabled edge device. The smallest of
        /// these values decides which old recorder sequences are still worth keeping.
        /// </summary>
        private List<DeviceEntry> devices = new List<DeviceEntry>();            // List of devices that has been seen, devices that has not been seen since the check interval (twice) will be removed
        /// <summary>
        /// Set once, under the writer lock, by Stop. It is read without the lock as a quick exit,
        /// and a streaming job polls it through Instance so that it ends with Retry.
        /// </summary>
        private volatile bool isStopping;
        /// <summary>
        /// Reset each time a job moves into runningJobs and set whenever runningJobs becomes empty.
        /// Stop waits on it for at most 15 s.
        /// </summary>
        private ManualResetEvent allRunningJobsDone;
        private SmartThreadPool threadPool;
        /// <summary>
        /// The number of distinct hardware units that may have running jobs at once. A job on
        /// hardware that already runs something is not held back by this number.
        /// </summary>
        private int maxJobsAcrossHardware;
        private Timer checkTimer;
        private Timer ensureJobRunningTimer;
        private Timer writeFinishedJobsTimer;
        private const int ensureJobRunningTimeIntervalMs = 5000;
        private bool isInitialized = false;
        /// <summary>
        /// Static and shared by all jobs. AddNewJob increments it atomically, and loading raises it
        /// to at least the highest stored number so new numbers continue after it.
        /// </summary>
        private static long jobNoCounter = 0;
        /// <summary>
        /// Dirty flag for the finished-jobs file. Set under the writer lock wherever finishedJobs
        /// changes, and cleared only after WriteFinishedJobsToXml has replaced the file.
        /// </summary>
        private bool saveFinishedJobs;

        public EdgeStorageManager()
        {
            isStopping = false;
            edgeStorageLimitsManager = new EdgeStorageLimitsManager();
            allRunningJobsDone = new ManualResetEvent(true); // Start in signaled state
            // MaxThreads of this pool is also the cap EnsureJobRunning applies to the number of
            // running jobs, so the pool never holds queued jobs that are waiting for a thread.
            threadPool = new SmartThreadPool((int)TimeSpan.FromSeconds(60).TotalMilliseconds, RecorderConfig.Instance.EdgeStorage.MaxSimultaneousJobs, 0, RecorderConfig.Instance.EdgeStorage.JobThreadMaxStackSize) { Name = "Edge storage" };
            maxJobsAcrossHardware = RecorderConfig.Instance.EdgeStorage.MaxJobsAcrossHardware;
            // Each timer is created with an infinite due time and does nothing until Start arms
            // it. Every callback re-arms its own timer only after it finishes, so no callback ever
            // overlaps with itself.
            checkTimer = new Timer(CheckTimer_Callback);
            ensureJobRunningTimer = new Timer(EnsureJobRunning_Callback);
            writeFinishedJobsTimer = new Timer(WriteFinishedJobsTimer_Callback);
            saveFinishedJobs = false;
        }

        /// <summary>
        /// LoadXml must run first, because LoadMainXml replaces recorderSequences, devices and
        /// registeredJobs with what it read. The current run's sequence is added afterwards so it
        /// is not overwritten. Its start and last-registered time both begin at the recorder
        /// startup time.
        /// </summary>
        public void Start()
        {
            Logger.LogInformation("******** Starting EdgeStorageManager ********");
            LoadXml();
            currentRecorderSequence = new RecorderSequence(Recorder.Instance.StartupTime, Recorder.Instance.StartupTime);
            recorderSequences.Add(currentRecorderSequence);
            // All three timers are one-shot, with periods taken from configuration. The job
            // starter fires after 5 s, and jobs registered earlier have already tried to start on
            // their own.
            checkTimer.Change(RecorderConfig.Instance.EdgeStorage.PeriodicUpdateMilliseconds, Timeout.Infinite);
            ensureJobRunningTimer.Change(ensureJobRunningTimeIntervalMs, Timeout.Infinite);
            writeFinishedJobsTimer.Change(RecorderConfig.Instance.EdgeStorage.WriteFinishedJobsXmlMilliseconds, Timeout.Infinite);
            isInitialized = true;
        }

        /// <summary>
        /// Returns at once if Start never completed. Otherwise it blocks new job starts, stops the
        /// timers, waits briefly for running jobs, then saves both files so that pending and
        /// finished jobs survive the restart.
        /// </summary>
        public void Stop()
        {
            Logger.LogDebug("Stopping EdgeStorageManager");
            if (!isInitialized)
            {
                return;
            }
            // Taking the writer lock makes the flag change wait for any EnsureJobRunning pass in
            // progress. After that, the check EnsureJobRunning repeats inside the lock sees true
            // and starts nothing more.
            using (_lock.WriterLock)
            {
                isStopping = true;
            }
            checkTimer.Change(Timeout.Infinite, Timeout.Infinite);
            ensureJobRunningTimer.Change(Timeout.Infinite, Timeout.Infinite);
            writeFinishedJobsTimer.Change(Timeout.Infinite, Timeout.Infinite);
            Logger.LogDebug("EdgeStorageManager: Start waiting for running jobs");
            // The 15 s wait is bounded and its result is ignored. Jobs still running afterwards
            // keep their entries in runningJobs, and WriteXml saves them as pending with their
            // current position.
            allRunningJobsDone.WaitOne((int)TimeSpan.FromSeconds(15).TotalMilliseconds, exitContext: false);
            Logger.LogDebug("EdgeStorageManager: Done waiting for running jobs");
            using (_lock.WriterLock)
            {
                currentRecorderSequence.LastRegisteredTime = DateTime.UtcNow;
            }
            // Running jobs are written into PendingJobs together with waiting ones. On the next
            // start they are loaded as waiting jobs and resume from their saved CurrentTime.
            WriteXml();
            WriteFinishedJobsToXml();

            Logger.LogInformation("EdgeStorageManager stopped");
        }

        public DateTime GetRecorderStartTime()
        {
            using (_lock.ReaderLock)
            {
                return currentRecorderSequence.StartTime;
            }
        }

        /// <summary>
        /// Only earlier runs are returned, because the strict comparison excludes the current
        /// sequence. Each pair is a run's start and the last time it was registered alive. For
        /// example, a run from 08:00 last seen at 09:30, followed by the current run from 10:00,
        /// lets a caller read 09:30–10:00 as time the recorder was not running.
        /// </summary>
        public RecorderStartStop[] GetRecorderStartStopSequences()
        {
            using (_lock.ReaderLock)
            {
                return recorderSequences
                    .Where(r => r.StartTime < currentRecorderSequence.StartTime)
                    .Select(r => new RecorderStartStop(r.StartTime, r.LastRegisteredTime))
                    .OrderBy(r => r.StartTime)
                    .ToArray();
            }
        }

        /// <summary>
        /// Returns last time for captured data
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="lastFrameTime"></param>
        /// <returns>true if device had data, false if device/data is not found</returns>
        public bool GetLastFrameTime(Guid deviceId, out DateTime lastFrameTime)
        {
            using (_lock.ReaderLock)
            {
                // Entries come from the loaded file or from the check timer. A device that has
                // never been polled, or was removed for being disabled or missing, reports false
                // with DateTime.MinValue.
                DeviceEntry entry = devices.FirstOrDefault(d => d.DeviceId == deviceId);
                if (entry == null)
                {
                    lastFrameTime = DateTime.MinValue;
                    return false;
                }
                else
                {
                    lastFrameTime = entry.LastFrameTime;
                    return true;
                }
            }
        }

        public void TryRegisterJob(Guid hardwareId, Guid deviceId, StreamHwid streamHwid, DateTime startTime, DateTime endTime, bool retryOnDiscFailure)
        {
            // An inverted or zero-length range is ignored without notice, unlike RegisterTask,
            // which throws for the same input.
            if (endTime.ToUniversalTime() > startTime.ToUniversalTime())
            {
                // Spans shorter than the configured minimum are dropped. For example, with
                // JobMinSeconds 10, a 5 s span creates no job and produces no event.
                if (endTime.Subtract(startTime).TotalSeconds < RecorderConfig.Instance.EdgeStorage.JobMinSeconds)
                {
                    return; // Do not make very small jobs
                }

                startTime = startTime.ToUniversalTime();
                endTime = endTime.ToUniversalTime();

                var durations = new EdgeStorageJobDuration[]
                {
                    new EdgeStorageJobDuration(startTime, endTime),
                };
                // No task id is attached, so the job's TaskIds is empty and its outcome raises no
                // TaskStatusUpdated events. retryOnDiscFailure decides whether offline storage
                // ends it as Retry or Failed.
                AddNewJob(hardwareId, deviceId, streamHwid, durations, retryOnDiscFailure);
                // Tries to start the new job at once. If no slot or limit allows it, the 5 s timer
                // tries again later.
                EnsureJobRunning();
            }
        }

        public void RegisterTask(Guid hardwareId, Guid deviceId, StreamHwid streamHwid, long taskId, DateTime startTime, DateTime endTime)
        {
            // The check uses UTC values, so local and UTC inputs that name the same instant
            // compare correctly.
            if (endTime.ToUniversalTime() <= startTime.ToUniversalTime())
            {
                throw new ArgumentException("End time must be after start time", "endTime");
            }
            if (endTime.Subtract(startTime).TotalSeconds < RecorderConfig.Instance.EdgeStorage.JobMinSeconds)
            {
                // Shortcut for small jobs - Don't enter in edge requests (but the other checks must be done in server-commands also)
                _ = Task.Factory.StartNew(() =>
                  {
                      // Raised on a separate long-running task, so handlers receive Succeeded
                      // after RegisterTask has returned instead of inside the call. No job exists
                      // for such a short span, so IsTaskRegistered reports false for it.
                      FireTaskStatusUpdated(new[] { taskId }, 100, EdgeTaskState.Succeeded, null);
                  }, TaskCreationOptions.LongRunning);
                return;
            }

            startTime = startTime.ToUniversalTime();
            endTime = endTime.ToUniversalTime();

            var durations = new EdgeStorageJobDuration[]
            {
                new EdgeStorageJobDuration(startTime, endTime, taskId),
            };
            // Task jobs never retry on offline storage. They fail instead, so the task always gets
            // a final state.
            AddNewJob(hardwareId, deviceId, streamHwid, durations, false);
            EnsureJobRunning();
        }

        /// <summary>
        /// Checks whether task has more to do
        /// </summary>
        /// <param name="taskId"></param>
        /// <returns></returns>
        public bool IsTaskRegistered(long taskId)
        {
            using (_lock.ReaderLock)
            {
                // Flattens every waiting job's durations and keeps those tagged with the task id.
                // Finished jobs are not searched, so a completed task reports false even though
                // its job is still kept.
                IEnumerable<EdgeStorageJobDuration> registeredJobDurations =
                    from a in registeredJobs.Values.SelectMany(jobs => jobs, (jobs, job) => new { jobs, job })
                    from duration in a.job.Durations
                    where duration.TaskId.HasValue && duration.TaskId.Value == taskId
                    select duration;

                IEnumerable<EdgeStorageJobDuration> runningJobDurations =
                    from a in runningJobs.Values.SelectMany(jobs => jobs, (jobs, job) => new { jobs, job })
                    from duration in a.job.Durations
                    where duration.TaskId.HasValue && duration.TaskId.Value == taskId
                    select duration;

                // True while any duration of the task is waiting or running, even if it has
                // already been flagged to stop.
                return registeredJobDurations.Any() || runningJobDurations.Any();
            }
        }

        /// <summary>
        /// Waiting jobs are stopped and moved to finished at once. Running jobs are only flagged,
        /// and their own loop acknowledges the stop.
        /// </summary>
        public void StopTask(long taskId)
        {
            // Must do it this way, because multiple jobs can have the same duration
            using (_lock.WriterLock)
            {
                // Must find in registered jobs (it was so fast that it did not enter running jobs)
                List<EdgeStorageJob> edgeJobs = new List<EdgeStorageJob>();
                // Matches are gathered first and acted on afterwards, because the loop below
                // removes jobs from registeredJobs, and changing a dictionary list while
                // enumerating it would throw.
                foreach (List<EdgeStorageJob> ejl in registeredJobs.Values)
                {
                    foreach (EdgeStorageJob ej in ejl)
                    {
                        HashSet<long> edgeTaskIdsSet = new HashSet<long>(ej.TaskIds);
                        if (edgeTaskIdsSet.Contains(taskId))
                        {
                            edgeJobs.Add(ej);
                        }
                    }
                }
                foreach (EdgeStorageJob edgeJob in edgeJobs)
                {
                    // The job is not executing, so StopJob also marks the task's duration
                    // finished. IsJobStopped becomes true once every duration has been stopped
                    // this way.
                    edgeJob.StopJob(taskId);
                    // Raised once per matching waiting job while the writer lock is held, so
                    // handlers run inside the lock.
                    FireTaskStatusUpdated(new[] { taskId }, 100, EdgeTaskState.Stopped, null);
                    if (edgeJob.IsJobStopped())
                    {
                        edgeJob.LogInfo("JOB CANCELLED");
                        // Remove from registered jobs, because it is stopped
                        if (registeredJobs.TryGetValue(edgeJob.DeviceId, out List<EdgeStorageJob> edgeJobs2))
                        {
                            edgeJobs2.Remove(edgeJob);
                            if (edgeJobs2.Count == 0)
                            {
                                registeredJobs.Remove(edgeJob.DeviceId);
                            }
                        }

                        // The stopped job is kept with the finished jobs of its device, and the
                        // dirty flag makes the next timer pass save it.
                        if (!finishedJobs.TryGetValue(edgeJob.DeviceId, out List<EdgeStorageJob> finishedEdgeJobs))
                        {
                            finishedEdgeJobs = new List<EdgeStorageJob>();
                            finishedJobs[edgeJob.DeviceId] = finishedEdgeJobs;
                        }
                        finishedEdgeJobs.Add(edgeJob);
                        saveFinishedJobs = true;
                    }
                }

                // Running jobs are flagged for stop (maybe temporary it will hang in the edge transfer, so the task is canceled regardless) 
                // When it stops, it will signal whether it ended successfully or was canceled
                foreach (List<EdgeStorageJob> runningJobList in runningJobs.Values)
                {
                    foreach (EdgeStorageJob job in runningJobList)
                    {
                        HashSet<long> taskIdsSet = new HashSet<long>(job.TaskIds);
                        if (taskIdsSet.Contains(taskId))
                        {
                            // Only the stop flag is set here. The executing job sees it on its
                            // next loop pass in CheckDurationStopped, marks the duration finished
                            // and reports Stopped for the task through its partial-result event.
                            job.StopJob(taskId);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds merged, clipped time sequences from the device's finished jobs only. An unknown
        /// device gives an empty collection, and Undefined criteria throw.
        /// </summary>
        public ReadOnlyCollection<SequenceEntry> GetFinishedSequences(Guid deviceId, RequestMediaSearchCriteria searchCriteria, DateTime minTime, DateTime maxTime, int maxCount)
        {
            List<SequenceEntry> list = new List<SequenceEntry>();

            if (searchCriteria == RequestMediaSearchCriteria.Undefined)
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "SearchCriteria '{0}' not supported", searchCriteria.ToString()), "searchCriteria");
            }
            // Last and Next walk forward from minTime. Every other accepted criterion walks
            // backward from maxTime.
            bool directionForward = searchCriteria == RequestMediaSearchCriteria.Last || searchCriteria == RequestMediaSearchCriteria.Next;

            // From nearest to farthest
            if (searchCriteria == RequestMediaSearchCriteria.Previous)
            {
                // Moving the bound 1 ms excludes the reference time itself. Asking for sequences
                // before 10:00:00.000 looks only up to 09:59:59.999. Next does the same at the
                // lower bound.
                maxTime = maxTime.Subtract(TimeSpan.FromMilliseconds(1));
            }
            else if (searchCriteria == RequestMediaSearchCriteria.Next)
            {
                minTime = minTime.AddMilliseconds(1);
            }

            using (_lock.ReaderLock)
            {
                if (finishedJobs.TryGetValue(deviceId, out List<EdgeStorageJob> finishedJobList))
                {
                    return GetSequences(finishedJobList, directionForward, minTime, maxTime, maxCount);
                }
                else
                {
                    return list.AsReadOnly();
                }
            }
        }

        /// <summary>
        /// Same contract as GetFinishedSequences, but over waiting and running jobs of the device
        /// combined, so a waiting job that overlaps a running one merges with it into one sequence.
        /// </summary>
        public ReadOnlyCollection<SequenceEntry> GetPendingRunningSequences(Guid deviceId, RequestMediaSearchCriteria searchCriteria, DateTime minTime, DateTime maxTime, int maxCount)
        {
            List<SequenceEntry> list = new List<SequenceEntry>();

            if (searchCriteria == RequestMediaSearchCriteria.Undefined)
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "SearchCriteria '{0}' not supported", searchCriteria.ToString()), "searchCriteria");
            }
            bool directionForward = searchCriteria == RequestMediaSearchCriteria.Last || searchCriteria == RequestMediaSearchCriteria.Next;

            // From nearest to farthest
            if (searchCriteria == RequestMediaSearchCriteria.Previous)
            {
                maxTime = maxTime.Subtract(TimeSpan.FromMilliseconds(1));
            }
            else if (searchCriteria == RequestMediaSearchCriteria.Next)
            {
                minTime = minTime.AddMilliseconds(1);
            }

            using (_lock.ReaderLock)
            {
                List<EdgeStorageJob> allJobs = new List<EdgeStorageJob>();
                if (registeredJobs.TryGetValue(deviceId, out List<EdgeStorageJob> registeredJobList))
                {
                    allJobs.AddRange(registeredJobList);
                }
                if (runningJobs.TryGetValue(deviceId, out List<EdgeStorageJob> runningJobList))
                {
                    allJobs.AddRange(runningJobList);
                }
                if (allJobs.Count > 0)
                {
                    return GetSequences(allJobs, directionForward, minTime, maxTime, maxCount);
                }
                else
                {
                    return list.AsReadOnly();
                }
            }
        }

        /// <summary>
        /// Filters the jobs to the window, orders them from the nearest end, merges overlapping or
        /// touching jobs and clips each entry to [minTime, maxTime]. Example going forward, with
        /// jobs 10:00–10:05, 10:04–10:08 and 10:10–10:12 and a window of 10:02–10:11: the first two
        /// merge into 10:02–10:08 and the third becomes 10:10–10:11.
        /// </summary>
        private static ReadOnlyCollection<SequenceEntry> GetSequences(IEnumerable<EdgeStorageJob> allJobs, bool directionForward, DateTime minTime, DateTime maxTime, int maxCount)
        {
            List<SequenceEntry> list = new List<SequenceEntry>();

            // From nearest to farthest
            IOrderedEnumerable<EdgeStorageJob> orderedJobs;
            if (directionForward)
            {
                // Keeps jobs that reach into the window (end at or after minTime, start before
                // maxTime) and takes them in start order, so each later job can only extend the
                // last entry's end.
                orderedJobs = allJobs.Where(job => job.EndTime >= minTime && job.StartTime < maxTime).OrderBy(job => job.StartTime);
            }
            else
            {
                // The backward pass orders by end time descending, so each job can only push the
                // last entry's start earlier.
                orderedJobs = allJobs.Where(job => job.StartTime <= maxTime && job.EndTime > minTime).OrderByDescending(job => job.EndTime);
            }

            SequenceEntry lastSequenceEntry = null;
            foreach (EdgeStorageJob job in orderedJobs)
            {
                // The limit is checked before each job, so 0 returns an empty list, and a negative
                // maxCount never matches and sets no limit.
                if (list.Count == maxCount)
                {
                    break; // For loop
                }
                if (directionForward)
                {
                    // A job starting at or before the current entry's end extends it. For example,
                    // entry 10:02–10:05 and job 10:04–10:08 give 10:02–10:08, and the end never
                    // passes maxTime.
                    if (lastSequenceEntry != null && job.StartTime <= lastSequenceEntry.EndTime)
                    {
                        // Job overlaps/matches sequence - update end time
                        DateTime endTime = lastSequenceEntry.EndTime < job.EndTime ? job.EndTime : lastSequenceEntry.EndTime;
                        if (endTime > maxTime)
                        {
                            endTime = maxTime;
                        }
                        lastSequenceEntry.EndTime = endTime;
                    }
                    else
                    {
                        // No job in list - append
                        // Trim at both ends
                        lastSequenceEntry = new SequenceEntry((job.StartTime < minTime) ? minTime : job.StartTime, job.EndTime > maxTime ? maxTime : job.EndTime);
                        list.Add(lastSequenceEntry);
                    }
                }
                else
                {
                    // Backward example with the same three jobs and window: 10:10–10:12 gives
                    // 10:10–10:11. 10:04–10:08 ends before 10:10 and starts a new entry.
                    // 10:00–10:05 ends after 10:04, so it merges and the start, clipped to
                    // minTime, becomes 10:02.
                    if (lastSequenceEntry != null && job.EndTime >= lastSequenceEntry.StartTime)
                    {
                        // Job overlaps/matches sequence - update start time
                        DateTime startTime = lastSequenceEntry.StartTime > job.StartTime ? job.StartTime : lastSequenceEntry.StartTime;
                        if (startTime < minTime)
                        {
                            startTime = minTime;
                        }
                        lastSequenceEntry.StartTime = startTime;
                        // The trigger time is kept equal to the merged start, so the entry reports
                        // its earliest point as its trigger.
                        lastSequenceEntry.TriggerTime = startTime;
                    }
                    else
                    {
                        // No job in list - append
                        // Trim at both ends
                        lastSequenceEntry = new SequenceEntry((job.StartTime < minTime) ? minTime : job.StartTime, job.EndTime > maxTime ? maxTime : job.EndTime);
                        list.Add(lastSequenceEntry);
                    }
                }
            }

            return list.AsReadOnly();
        }

        /// <summary>
        /// Drops finished jobs that ended before each device's retention time, because their media
        /// can no longer be in the database. Devices not listed in mediaStatus keep their finished
        /// jobs.
        /// </summary>
        public void CleanUpJobs(MediaStatusEntry2[] mediaStatus)
        {
            using (_lock.WriterLock)
            {
                for (int i = 0; i < mediaStatus.Length; i++)
                {
                    if (finishedJobs.TryGetValue(mediaStatus[i].DeviceId, out List<EdgeStorageJob> allJobsForDevice))
                    {
                        // A job is removed only when its whole range is older than the retention
                        // time. A job ending after it stays in the list, even if part of it is
                        // older.
                        _ = allJobsForDevice.RemoveAll(x => x.EndTime < mediaStatus[i].MediaRetentionTime);
                        if (allJobsForDevice.Count == 0)
                        {
                            _ = finishedJobs.Remove(mediaStatus[i].DeviceId);
                        }
                        saveFinishedJobs = true;
                    }
                }
            }
        }

        public event EventHandler<EdgeStorageTaskEventArgs> TaskStatusUpdated;

        /// <summary>
        /// Splits one status into one event per task id. The handler is copied first, so a
        /// concurrent unsubscribe cannot make it null between the check and the call. An empty id
        /// array raises nothing.
        /// </summary>
        private void FireTaskStatusUpdated(long[] taskIds, int progress, EdgeTaskState state, Exception exception)
        {
            EventHandler<EdgeStorageTaskEventArgs> handler = TaskStatusUpdated;
            if (handler != null)
            {
                foreach (long taskid in taskIds)
                {
                    handler(this, new EdgeStorageTaskEventArgs(taskid, progress, state, exception));
                }
            }
        }

        /// <summary>
        /// Gives the job a unique increasing number, queues it, and announces its full time range
        /// to the communication manager at once, before the job has run.
        /// </summary>
        private void AddNewJob(Guid hardwareId, Guid deviceId, StreamHwid streamHwid, IEnumerable<EdgeStorageJobDuration> durations, bool retryOnDiscFailure)
        {
            // Atomic because registrations can arrive from several threads at the same time,
            // outside _lock.
            long jobNumber = Interlocked.Increment(ref jobNoCounter);

            EdgeStorageJob edgeJob = new EdgeStorageJob(hardwareId, deviceId, streamHwid, durations, jobNumber, retryOnDiscFailure);
            edgeJob.LogInfo("JOB ADDED", string.Format(CultureInfo.InvariantCulture, "StreamHwid: '{0}'", edgeJob.StreamHwid));
            // AddJobToQueue takes the writer lock itself, so this method must not be called while
            // that lock is held by another thread that waits on this one.
            AddJobToQueue(edgeJob);
            // Add job to MediaStatus-cache
            SignalEdgeStorageUpdated(edgeJob.DeviceId, edgeJob.StartTime, edgeJob.EndTime);
        }

        /// <summary>
        /// The job keeps its CurrentTime and run count. Only RetryTime changes, which pushes
        /// EarliestExecuteTime out so EnsureJobRunning skips the job until then. Unlike AddNewJob,
        /// nothing is announced again.
        /// </summary>
        private void AddJobForRetry(EdgeStorageJob edgeJob, DateTime retryTime)
        {
            edgeJob.RetryTime = retryTime;
            edgeJob.LogDebug("JOB ADDED (retry)", string.Format(CultureInfo.InvariantCulture, "StreamHwid: '{0}'", edgeJob.StreamHwid));
            AddJobToQueue(edgeJob);
        }

        private void AddJobToQueue(EdgeStorageJob edgeJob)
        {
            using (_lock.WriterLock)
            {
                if (!registeredJobs.TryGetValue(edgeJob.DeviceId, out List<EdgeStorageJob> jobList))
                {
                    jobList = new List<EdgeStorageJob>();
                    registeredJobs.Add(edgeJob.DeviceId, jobList);
                }
                jobList.Add(edgeJob);
                // Re-sorting after each add keeps the device's list in start order, so the list
                // head is the earliest job, which is the only one EnsureJobRunning considers.
                jobList.Sort(CompareEdgeStorageJobsStartTime);
            }
        }

        /// <summary>
        /// Orders jobs by start time. Jobs with equal start times are ordered by their stream type
        /// number, so the stream with the lower number goes first.
        /// </summary>
        private static int CompareEdgeStorageJobsStartTime(EdgeStorageJob x, EdgeStorageJob y)
        {
            int compare = x.StartTime.CompareTo(y.StartTime);
            if (compare == 0)
            {
                compare = x.StreamHwid.TypeNo.CompareTo(y.StreamHwid.TypeNo); // 0 = Main, 101 = first profile
            }
            return compare;
        }

        private void EnsureJobRunning_Callback(object state)
        {
            // Starts one job per call and repeats while a job was started, so a single tick fills
            // every free slot. The finally re-arms the timer even if a start throws.
            try
            {
                while (EnsureJobRunning()) ;
            }
            finally
            {
                ensureJobRunningTimer.Change(ensureJobRunningTimeIntervalMs, Timeout.Infinite);
            }
        }

        /// <summary>
        /// Starts at most one waiting job and returns true if it did. Callers loop on the result.
        /// Exactly one job is moved from registered to running and queued on the pool, all under
        /// the writer lock.
        /// </summary>
        private bool EnsureJobRunning()
        {
            // Cheap exit without the lock. The check is repeated inside the lock because Stop sets
            // the flag while holding the writer lock.
            if (isStopping)
            {
                return false;
            }

            using (_lock.WriterLock)
            {
                if (isStopping)
                {
                    return false;
                }
                // runningJobs holds one job per device, so its Count is the number of running
                // jobs, and this keeps it at or below the pool's thread count.
                if (runningJobs.Count >= threadPool.MaxThreads)
                {
                    return false;
                }

                // Only the head of each device's list is a candidate, so at most one job per
                // device competes, and it is that device's earliest job.
                List<EdgeStorageJob> registeredJobList = registeredJobs.Select(kvp => kvp.Value.First()).ToList();
                List<EdgeStorageJob> runningJobList = runningJobs.SelectMany(kvp => kvp.Value).ToList();
                // The candidates across devices are then tried oldest first. The lists are
                // snapshots, so later changes do not affect this pass.
                registeredJobList.Sort(CompareEdgeStorageJobsStartTime);
                try
                {
                    var node = new LinkedList<EdgeStorageJob>(registeredJobList).First;
                    while (node != null)
                    {
                        // A candidate whose hardware is unknown, not started or disconnected is
                        // skipped without delay logging and is retried on the next pass.
                        IHardware hw = Recorder.Instance.Engine.DriverManager.GetHardware(node.Value.HardwareId);

                        if (hw == null || !hw.IsStarted || hw.IsConnectionBroken)
                        {
                            node = node.Next; // Look at next item in the linked list
                            continue;
                        }

                        if (runningJobList.Any(jobs => jobs.DeviceId == node.Value.DeviceId))
                        {
                            // Only one job per device
                            node = node.Next; // Look at next item in the linked list
                            continue;
                        }

                        // Counts distinct hardware units among running jobs. With a limit of 2 and
                        // jobs running on H1 and H2, a candidate on H3 waits, while one on H1 may
                        // still start if the per-hardware limit allows it.
                        IEnumerable<Guid> hwIdsUsed = runningJobList.Select(jobs => jobs.HardwareId).Distinct();
                        if (hwIdsUsed.Count() >= maxJobsAcrossHardware && !hwIdsUsed.Contains(node.Value.HardwareId))
                        {
                            // Enough jobs active, this job must be delayed
                            node.Value.LogDebug("Job delayed", string.Format(CultureInfo.InvariantCulture, "Jobs across hardware limit: {0}", maxJobsAcrossHardware));
                            node = node.Next; // Look at next item in the linked list
                            continue;
                        }

                        EdgeStorageLimits edgeStorageLimits = edgeStorageLimitsManager.GetEdgeStorageLimits(node.Value.HardwareId);
                        // The per-hardware parallel limit. For example, with ParallelLimit 1 and a
                        // job already running on this hardware, the candidate waits.
                        if (runningJobList.Count(jobs => jobs.HardwareId == node.Value.HardwareId) >= edgeStorageLimits.ParallelLimit)
                        {
                            // Enough jobs on same hardware, this job must be delayed
                            node.Value.LogDebug("Job delayed", string.Format(CultureInfo.InvariantCulture, "Parallel Limit: {0}", edgeStorageLimits.ParallelLimit));
                            node = node.Next; // Look at next item in the linked list
                            continue;
                        }

                        // A time-window limit kept by the hardware's limits object. When it
                        // refuses, the candidate waits for a later pass.
                        if (!edgeStorageLimits.CheckTimeLimitOk())
                        {
                            node.Value.LogDebug("Job delayed", string.Format(CultureInfo.InvariantCulture, "Time Limit"));
                            node = node.Next; // Look at next item in the linked list
                            continue;
                        }

                        // A job may not start until 20 s after its latest active duration ends, or
                        // before its retry time. For example, a duration ending 10:05:00 makes the
                        // job wait until 10:05:20.
                        TimeSpan waitTime = node.Value.EarliestExecuteTime - DateTime.UtcNow;
                        if (waitTime > TimeSpan.Zero)
                        {
                            node.Value.LogDebug("Job delayed", string.Format(CultureInfo.InvariantCulture, "Wait time: {0}", waitTime));
                            node = node.Next; // Look at next item in the linked list
                            continue;
                        }

                        EdgeStorageJob edgeJob = node.Value;
                        // The job uses this limits object for bandwidth throttling while it
                        // streams. ExecuteJob clears it when the job ends.
                        edgeJob.EdgeStorageLimits = edgeStorageLimits;

                        // The head is removed from the device's waiting list and the emptied key
                        // is dropped, which keeps the rule that every registered key has jobs.
                        List<EdgeStorageJob> jobList = registeredJobs[node.Value.DeviceId];
                        _ = jobList.Remove(edgeJob);
                        if (jobList.Count == 0)
                        {
                            _ = registeredJobs.Remove(edgeJob.DeviceId);
                        }
                        if (!runningJobs.TryGetValue(edgeJob.DeviceId, out List<EdgeStorageJob> runningJobsList))
                        {
                            runningJobsList = new List<EdgeStorageJob>();
                            runningJobs.Add(edgeJob.DeviceId, runningJobsList);
                        }
                        runningJobsList.Add(edgeJob);
                        // Resetting before queueing means that, once a job has entered
                        // runningJobs, a waiter in Stop cannot see the signalled state until
                        // runningJobs empties again.
                        allRunningJobsDone.Reset();

                        threadPool.QueueWorkItem<object>(ExecuteJob, edgeJob);
                        // Returns after a single start, so the snapshot lists never need to
                        // reflect the job that just moved.
                        return true;
                    }

                    return false;
                }
                finally
                {
                    // Runs on every exit, including after a job start. Limits objects for hardware
                    // without any waiting or running job in the snapshots are discarded. The job
                    // just started is still in registeredJobList, so its hardware is kept.
                    IEnumerable<Guid> hwIdsInRegisteredJobList = registeredJobList.Select(jobs => jobs.HardwareId).Distinct();
                    IEnumerable<Guid> hwIdsInRunningJobList = runningJobList.Select(jobs => jobs.HardwareId).Distinct();
                    List<Guid> foundHwIds = new List<Guid>();
                    foundHwIds.AddRange(hwIdsInRegisteredJobList);
                    foundHwIds.AddRange(hwIdsInRunningJobList);
                    Guid[] usedHwIds = foundHwIds.Distinct().ToArray();
                    edgeStorageLimitsManager.RemoveUnusedEdgeStorageLimits(usedHwIds);

                    edgeStorageLimitsManager.CheckForConfigurationUpdates();
                }
            }
        }

        /// <summary>
        /// Runs on a pool thread. It maps the job's result to a queue move and a task status, then
        /// tries to fill the freed slot. Handlers are attached only while Execute runs, so progress
        /// events from a waiting job never reach the manager.
        /// </summary>
        private void ExecuteJob(object state)
        {
            EdgeStorageJob edgeJob = (EdgeStorageJob)state;
            try
            {
                edgeJob.JobProgressUpdated += EdgeStorageJob_JobProgressUpdated;
                edgeJob.JobPartialResultUpdated += EdgeStorageJob_JobPartialResultUpdated;
                try
                {
                    JobResult result = edgeJob.Execute();
                    // Success, Failed and Stopped all end in finishedJobs with a final event for
                    // every task id the result carries.
                    switch (result.Status)
                    {
                        case JobStatus.Failed:
                            MoveRunningJobToFinishedJobs(edgeJob);
                            edgeJob.LogInfo("JOB FAILED", "Failed with error: {0}", result.Error != null ? result.Error.Message : "(No error provided)");
                            FireTaskStatusUpdated(result.TaskIds, 100, EdgeTaskState.Failed, result.Error);
                            break;
                        case JobStatus.Success:
                            MoveRunningJobToFinishedJobs(edgeJob);
                            edgeJob.LogInfo("JOB SUCCEDED");
                            FireTaskStatusUpdated(result.TaskIds, 100, EdgeTaskState.Succeeded, null);
                            break;
                        case JobStatus.Stopped:
                            MoveRunningJobToFinishedJobs(edgeJob);
                            edgeJob.LogInfo("JOB STOPPED");
                            FireTaskStatusUpdated(result.TaskIds, 100, EdgeTaskState.Stopped, null);
                            break;
                        // Retry removes the job from running without finishing it. If the device
                        // still exists in configuration, the same job object is queued again 10 s
                        // from now. Otherwise its tasks fail with Unknown device and the job is
                        // dropped from every collection.
                        case JobStatus.Retry:
                            RemoveFromRunningJobs(edgeJob);
                            bool deviceExists = Recorder.Instance.ConfigurationDatasetHolder.QueryDeviceExist(edgeJob.DeviceId);
                            if (deviceExists)
                            {
                                edgeJob.LogInfo("JOB RETRY");
                                AddJobForRetry(edgeJob, DateTime.UtcNow.AddSeconds(10));
                            }
                            else
                            {
                                edgeJob.LogInfo("JOB REMOVED", "Device does not exists in configuration");
                                FireTaskStatusUpdated(result.TaskIds, 100, EdgeTaskState.Failed, new EdgeStorageJobException("Unknown device"));
                            }
                            break;
                        // Any other status is only logged. The job is neither moved nor removed
                        // here, so it stays in runningJobs.
                        default:
                            edgeJob.LogInfo("JOB DOne, STATUS UNEXPECTED", "Status: {0}", result.Status);
                            break;
                    }
                }
                finally
                {
                    edgeJob.JobProgressUpdated -= EdgeStorageJob_JobProgressUpdated;
                    edgeJob.JobPartialResultUpdated -= EdgeStorageJob_JobPartialResultUpdated;
                    // Releasing the limits object lets the limits manager discard it once no job
                    // refers to the hardware any more.
                    edgeJob.EdgeStorageLimits = null;
                }
            }
            catch (OutOfMemoryException)
            {
                // Out of memory is passed on, not treated as a job failure, so the job is not
                // moved and no event is raised.
                throw;
            }
            catch (Exception e)
            {
                // Any other exception, including one thrown by the device lookup, counts as a
                // failure. Its tasks receive Failed with the exception.
                MoveRunningJobToFinishedJobs(edgeJob);
                edgeJob.LogException(e, "JOB FAILED!!!");
                FireTaskStatusUpdated(edgeJob.TaskIds.ToArray(), 100, EdgeTaskState.Failed, e);
            }
            // Called from the pool thread after the job has left runningJobs, so the slot it freed
            // is refilled without waiting for the timer.
            EnsureJobRunning();
        }

        /// <summary>
        /// Used only for retries: the job is neither kept in finished nor counted as done, and
        /// AddJobForRetry puts it back in the waiting queue afterwards.
        /// </summary>
        private void RemoveFromRunningJobs(EdgeStorageJob job)
        {
            using (_lock.WriterLock)
            {
                if (runningJobs.TryGetValue(job.DeviceId, out List<EdgeStorageJob> jobList))
                {
                    jobList.Remove(job);
                    if (jobList.Count == 0)
                    {
                        runningJobs.Remove(job.DeviceId);
                    }
                }
                if (runningJobs.Count == 0)
                {
                    // The running set is empty, so the last waiter in Stop is released.
                    allRunningJobsDone.Set();
                }
            }
        }

        /// <summary>
        /// Removes the job from running, sets the event when nothing runs any more, and files the
        /// job under its device in finishedJobs with the dirty flag set.
        /// </summary>
        private void MoveRunningJobToFinishedJobs(EdgeStorageJob job)
        {
            using (_lock.WriterLock)
            {
                if (runningJobs.TryGetValue(job.DeviceId, out List<EdgeStorageJob> jobList))
                {
                    jobList.Remove(job);
                    if (jobList.Count == 0)
                    {
                        runningJobs.Remove(job.DeviceId);
                    }
                }
                if (runningJobs.Count == 0)
                {
                    allRunningJobsDone.Set();
                }
                if (!finishedJobs.TryGetValue(job.DeviceId, out List<EdgeStorageJob> finishedJobList))
                {
                    finishedJobList = new List<EdgeStorageJob>();
                    finishedJobs[job.DeviceId] = finishedJobList;
                }
                finishedJobList.Add(job);
                saveFinishedJobs = true;
            }
        }

        private void EdgeStorageJob_JobProgressUpdated(object sender, EdgeStorageJobProgressEventArgs e)
        {
            // Progress from a job always maps to the Running state with the job's percentage.
            FireTaskStatusUpdated(new[] { e.TaskId }, e.Progress, EdgeTaskState.Running, null);
        }

        private void EdgeStorageJob_JobPartialResultUpdated(object sender, EdgeStorageJobPartialResultEventArgs e)
        {
            // Only final states are forwarded. Retry statuses in a partial result are ignored.
            switch (e.JobResult.Status)
            {
                case JobStatus.Success:
                    FireTaskStatusUpdated(e.JobResult.TaskIds, 100, EdgeTaskState.Succeeded, e.JobResult.Error);
                    break;
                case JobStatus.Failed:
                    FireTaskStatusUpdated(e.JobResult.TaskIds, 100, EdgeTaskState.Failed, e.JobResult.Error);
                    break;
                case JobStatus.Stopped:
                    FireTaskStatusUpdated(e.JobResult.TaskIds, 100, EdgeTaskState.Stopped, e.JobResult.Error);
                    break;
            }
        }

        /// <summary>
        /// One time span of a job, optionally tied to a task. Stop means a stop was requested, and
        /// Finished means the span needs no more work, either because the stop was acknowledged or
        /// because the span was fully written. A span with both set counts as stopped.
        /// </summary>
        private class EdgeStorageJobDuration
        {
            public DateTime StartTime { get; private set; }
            public DateTime EndTime { get; private set; }
            public long? TaskId { get; private set; } // null if duration is not part of a 'real' task, only the job as a whole.

            public int LastProgress { get; set; }
            public DateTime LastProgressTime { get; set; }
            public bool Finished { get; set; }
            public bool Stop { get; set; }

            public EdgeStorageJobDuration(DateTime startTime, DateTime endTime, long? taskId = null)
            {
                StartTime = startTime;
                EndTime = endTime;
                TaskId = taskId;

                // Starting at -1 makes the first computed percentage, including 0, count as a
                // change, so it is always reported.
                LastProgress = -1;
                LastProgressTime = DateTime.MinValue;
                Finished = false;
                Stop = false;
            }
        }
        /// <summary>
        /// Carries a single task's percentage from the job to the manager's progress handler.
        /// </summary>
        private class EdgeStorageJobProgressEventArgs : EventArgs
        {
            private long _taskId;
            private int _progress;

            public EdgeStorageJobProgressEventArgs(long taskId, int progress)
            {
                _taskId = taskId;
                _progress = progress;
            }

            public long TaskId { get { return _taskId; } }
            public int Progress { get { return _progress; } }
        }
        /// <summary>
        /// Wraps a JobResult for one task that ended while the rest of its job continues.
        /// </summary>
        private class EdgeStorageJobPartialResultEventArgs : EventArgs
        {
            private JobResult _jobResult;

            public EdgeStorageJobPartialResultEventArgs(JobResult jobResult)
            {
                _jobResult = jobResult;
            }

            public JobResult JobResult { get { return _jobResult; } }
        }

        /// <summary>
        /// One copy run for one device and stream over one or more durations. CurrentTime is the
        /// position reached so far. It only moves forward while running and is saved to disk, so a
        /// restarted or retried job resumes from it.
        /// </summary>
        private class EdgeStorageJob : IDeviceLog
        {
            private List<EdgeStorageJobDuration> _durations;
            /// <summary>
            /// True only inside Execute. StopJob reads it to decide whether a stopped duration can
            /// be marked finished at once.
            /// </summary>
            private bool _running;
            /// <summary>
            /// Number of media ranges left in the last database query, and the largest such number
            /// seen. Together they give the part counter in debug logs, e.g. 3 ranges first and 2
            /// now logs part 2/3.
            /// </summary>
            private int availableSpaceCount;
            private int availableSpaceCountMax;

            public event EventHandler<EdgeStorageJobProgressEventArgs> JobProgressUpdated;
            public event EventHandler<EdgeStorageJobPartialResultEventArgs> JobPartialResultUpdated;

            public long JobNo { get; private set; }
            public long RunCount { get; private set; }
            public Guid HardwareId { get; private set; }
            public Guid DeviceId { get; private set; }
            public StreamHwid StreamHwid { get; private set; }
            public DateTime CurrentTime { get; private set; }
            /// <summary>
            /// The media range currently being filled. Its StartTime is moved forward after a
            /// partial pass so that groups already written are skipped on the next pass.
            /// </summary>
            private TimeRange MaxTimeRange { get; set; }
            public bool RetryOnDiscFailure { get; private set; }
            /// <summary>
            /// DateTime.MinValue until a retry is scheduled. EarliestExecuteTime never returns
            /// anything earlier than this.
            /// </summary>
            public DateTime RetryTime { get; set; }
            public EdgeStorageLimits EdgeStorageLimits { get; set; }

            /// <summary>
            /// The collection cannot be changed through this property, but the duration objects in
            /// it can, and the flags that the stop and progress logic set on them are visible
            /// through it.
            /// </summary>
            public ReadOnlyCollection<EdgeStorageJobDuration> Durations
            {
                get
                {
                    return _durations.AsReadOnly();
                }
            }

            /// <summary>
            /// The latest end among durations that are neither stopped nor finished, plus 20 s, or
            /// now if none is active, raised to RetryTime if that is later. For example, ends at
            /// 10:00 and 10:05 with RetryTime 10:06 give 10:06.
            /// </summary>
            public DateTime EarliestExecuteTime
            {
                [DebuggerStepThrough]
                get
                {
                    DateTime result = DateTime.UtcNow;
                    List<EdgeStorageJobDuration> nonStoppedDurations = Durations.Where(d => !d.Stop && !d.Finished).ToList();
                    if (nonStoppedDurations.Count > 0)
                    {
                        result = nonStoppedDurations.Select(d => d.EndTime).Max().AddSeconds(20); // Must allow 20 seconds after durations end-time (because of transfer and measurement uncertainity
                    }
                    return result >= RetryTime ? result : RetryTime;
                }
            }

            /// <summary>
            /// Both bounds are taken over all durations, stopped ones included. Enumerable.Min and
            /// Max throw on an empty list, so a job needs at least one duration.
            /// </summary>
            public DateTime StartTime
            {
                get { return Durations.Min(x => x.StartTime); }
            }

            public DateTime EndTime
            {
                get { return Durations.Max(x => x.EndTime); }
            }

            /// <summary>
            /// A new job starts at its earliest duration. CurrentTime is set after the chained
            /// constructor because StartTime can only be computed once the durations are stored.
            /// </summary>
            public EdgeStorageJob(Guid hardwareId, Guid deviceId, StreamHwid streamHwid, IEnumerable<EdgeStorageJobDuration> durations, long jobNo, bool retryOnDiscFailure)
                : this(hardwareId, deviceId, streamHwid, DateTime.MinValue, durations, jobNo, 0, retryOnDiscFailure)
            {
                this.CurrentTime = this.StartTime;
            }

            /// <summary>
            /// Used when loading from disk, where CurrentTime and RunCount come from the file
            /// instead of being reset.
            /// </summary>
            public EdgeStorageJob(Guid hardwareId, Guid deviceId, StreamHwid streamHwid, DateTime currentTime, IEnumerable<EdgeStorageJobDuration> durations, long jobNo, long runCount, bool retryOnDiscFailure)
            {
                this.HardwareId = hardwareId;
                this.DeviceId = deviceId;
                this.StreamHwid = streamHwid;
                this.CurrentTime = currentTime;
                this.RetryTime = DateTime.MinValue;
                this.JobNo = jobNo;
                this.RunCount = runCount;
                this.RetryOnDiscFailure = retryOnDiscFailure;
                _durations = new List<EdgeStorageJobDuration>(durations);
            }

            #region logging

            /// <summary>
            /// Builds fixed-width columns (label, job number, run count, device, current, start,
            /// end) so the log lines of one job line up and are easy to find by number.
            /// </summary>
            private string MakeLogString(string firstPart, string lastPart)
            {
                string logString,
                       format = "{0,-20}  No:{1,5}  Runs:{2,5}  Id:{3}  Current:{4:yyyy-MM-dd HH:mm:ss.fffK}  Start:{5:yyyy-MM-dd HH:mm:ss.fffK}  End:{6:yyyy-MM-dd HH:mm:ss.fffK}  {7}";
                logString = string.Format(CultureInfo.InvariantCulture, format, firstPart, JobNo, RunCount, DeviceId, CurrentTime, StartTime, EndTime, lastPart);
                return logString;
            }

            public bool IsLogDebugEnabled
            {
                get
                {
                    return Logger.IsEnabled(LogLevel.Debug);
                }
            }

            public void LogDebug(string firstPart)
            {
                LogDebug(firstPart, String.Empty);
            }

            public void LogDebug(string firstPart, string lastPart)
            {
                if (IsLogDebugEnabled)
                {
                    Logger.LogDebug("{LogStr}", MakeLogString(firstPart, lastPart));
                }
            }

            /// <summary>
            /// The arguments are formatted only when debug logging is on, so the cost is avoided
            /// when it is off.
            /// </summary>
            public void LogDebug(string firstPart, string lastPart, params object[] args)
            {
                if (IsLogDebugEnabled)
                {
                    lastPart = string.Format(CultureInfo.InvariantCulture, lastPart, args);
                    this.LogDebug(firstPart, lastPart);
                }
            }

            public void LogInfo(string firstPart)
            {
                LogInfo(firstPart, string.Empty);
            }

            public void LogInfo(string firstPart, string lastPart)
            {
                Logger.LogInformation("{LogStr}", MakeLogString(firstPart, lastPart));
            }

            public void LogInfo(string firstPart, string lastPart, params object[] args)
            {
                lastPart = string.Format(CultureInfo.InvariantCulture, lastPart, args);
                this.LogInfo(firstPart, lastPart);
            }

            public void LogWarning(string firstPart)
            {
                LogWarning(firstPart, String.Empty);
            }

            public void LogWarning(string firstPart, string lastPart)
            {
                Logger.LogWarning("{LogStr}", MakeLogString(firstPart, lastPart));
            }

            public void LogError(string firstPart)
            {
                Logger.LogError("{LogStr}", MakeLogString(firstPart, String.Empty));
            }

            public void LogError(string firstPart, string lastPart)
            {
                Logger.LogError("{LogStr}", MakeLogString(firstPart, lastPart));
            }

            public void LogException(Exception exception)
            {
                if (exception == null)
                    throw new ArgumentNullException("exception");

                Logger.LogError("{LogStr}", MakeLogString(exception.ToString(), String.Empty));
            }

            public void LogException(Exception exception, string firstPart)
            {
                if (exception == null)
                    throw new ArgumentNullException("exception");

                string lastPart = Environment.NewLine + exception.ToString();
                Logger.LogError("{LogStr}", MakeLogString(firstPart, lastPart));
            }

            /// <summary>
            /// Frame 1 of the stack trace is the caller, so the logged name is the method that
            /// called this, with Done added when begin is false.
            /// </summary>
            public void LogMethod(bool begin)
            {
                if (IsLogDebugEnabled)
                {
                    var st = new StackTrace(false); // Get stacktrace without frame info
                    var sf = st.GetFrame(1); // Frame [0] is this method, [1] is the caller
                    MethodBase m = sf.GetMethod();
                    var line = m.DeclaringType.Name + "." + m.Name;
                    if (!begin)
                    {
                        line += " Done";
                    }
                    this.LogDebug(line);
                }
            }
            #endregion

            /// <summary>
            /// Checks the device and storage, then walks CurrentTime to EndTime one media range at
            /// a time. For each range it opens the device stream and writes complete frame groups
            /// until the range is done, then archives the written table and reports the committed
            /// time. Early exits return Retry or Failed with every task id of the job.
            /// </summary>
            public JobResult Execute()
            {
                // Set for the whole call and cleared in the finally, so StopJob can tell a running
                // job from a waiting one even when Execute exits by an exception.
                _running = true;
                // Counts every attempt, retries included, and is saved with the job.
                RunCount++;
                LogInfo("JOB EXECUTING");
                try
                {
                    // A device that is missing, blocked or not yet started is retried, but a
                    // disabled or read-only device fails the job for good.
                    IDevice device = Recorder.Instance.Engine.DriverManager.GetDevice(DeviceId);
                    if (device == null)
                    {
                        LogDebug("No device (retry)", "The device could not be found in the DriverManager yet");
                        return new JobResult() { Status = JobStatus.Retry, TaskIds = TaskIds.ToArray(), Error = null };
                    }
                    if (device.Blocked)
                    {
                        // Device was missing earlier - try again later
                        return new JobResult() { Status = JobStatus.Retry, TaskIds = TaskIds.ToArray(), Error = null };
                    }
                    if (!device.Enabled)
                    {
                        LogDebug("Device disabled", "Skipping edge-storage job");
                        // Device is hardware disabled - skip this job
                        return new JobResult() { Status = JobStatus.Failed, TaskIds = TaskIds.ToArray(), Error = new EdgeStorageJobException("Device is disabled") };
                    }
                    if (!device.IsStarted)
                    {
                        LogDebug("Device not started", "Re-scheduling edge-storage job");
                        // device not started yet - try again later
                        return new JobResult() { Status = JobStatus.Retry, TaskIds = TaskIds.ToArray(), Error = null };
                    }
                    if (device.Hardware.IsReadOnly)
                    {
                        LogDebug("Device is read-only", "Skipping edge-storage job");
                        return new JobResult() { Status = JobStatus.Failed, TaskIds = TaskIds.ToArray(), Error = new EdgeStorageJobException("Device is read-only") };
                    }
                    // Single throws unless the device has exactly one edge track. The exception
                    // leaves Execute, and ExecuteJob turns it into a failed job.
                    Guid trackId = device.Tracks.Single(t => t.Kind == TrackType.Edge).Id;

                    // Reports the starting position, so a resumed task first shows the progress it
                    // already had.
                    FireJobProgressUpdated(CurrentTime);
                    JobStatus status = JobStatus.Success;
                    bool completeSequenceEntry = true;
                    // Storage state is checked before any work and again on every loop pass.
                    // RetryOnDiscFailure picks between trying later and giving up.
                    if (!Recorder.Instance.MediaDbManager.IsStorageOnlineForDevice(DeviceId))
                    {
                        if (RetryOnDiscFailure)
                        {
                            return new JobResult() { Status = JobStatus.Retry, TaskIds = TaskIds.ToArray(), Error = new EdgeStorageJobException("Storage offline, job retry") };
                        }
                        else
                        {
                            return new JobResult() { Status = JobStatus.Failed, TaskIds = TaskIds.ToArray(), Error = new EdgeStorageJobException("Storage offline, job failed") };
                        }
                    }
                    // When the device reports changed storage information, the edge table is
                    // created or reconfigured before ranges are read from it. A database error
                    // there fails the job.
                    var deviceStorageConfigurationInfo = device.CheckForDeviceStorageInfoUpdates();
                    if (deviceStorageConfigurationInfo != null)
                    {
                        // Make sure the table exists, before reading ranges
                        try
                        {
                            Recorder.Instance.MediaDbManager.MediaDb.CreateAndConfigureTableFull(trackId.ToString(), "EDGE", true, deviceStorageConfigurationInfo);
                        }
                        catch (DatabaseException exception)
                        {
                            LogException(exception, "CreateAndConfigureTableFull");
                            return new JobResult() { Status = JobStatus.Failed, TaskIds = TaskIds.ToArray(), Error = new EdgeStorageJobException("Create-And-Configure-Table-Full failed") };
                        }
                    }
                    // Each pass handles one media range. CurrentTime must grow on every pass,
                    // through the writer, the range end or a jump to EndTime, or the loop would
                    // never end.
                    while (CurrentTime < EndTime)
                    {
                        CheckDurationStopped();
                        if (IsJobStopped())
                        {
                            status = JobStatus.Stopped;
                            LogDebug("Job Stopped, exit loop");
                            break; // while
                        }

                        // Active durations that contain CurrentTime. If none does, because
                        // CurrentTime sits in a gap between durations or every covering duration
                        // has stopped or finished, the job ends as Stopped.
                        var durations = _durations.Where(d => d.StartTime <= CurrentTime && d.EndTime >= CurrentTime && !d.Stop && !d.Finished);
                        if (!durations.Any())
                        {
                            status = JobStatus.Stopped;
                            LogDebug("No durations, exit loop");
                            break; // while
                        }
                        DateTime earliestDurationStartTime = durations.Min(x => x.StartTime);
                        if (earliestDurationStartTime > CurrentTime)
                        {
                            // Jump to next duration
                            CurrentTime = earliestDurationStartTime;
                        }
                        if (!Recorder.Instance.MediaDbManager.IsStorageOnlineForDevice(DeviceId))
                        {
                            if (RetryOnDiscFailure)
                            {
                                return new JobResult() { Status = JobStatus.Retry, TaskIds = TaskIds.ToArray(), Error = new EdgeStorageJobException("Storage offline, job retry") };
                            }
                            else
                            {
                                return new JobResult() { Status = JobStatus.Failed, TaskIds = TaskIds.ToArray(), Error = new EdgeStorageJobException("Storage offline, job failed") };
                            }
                        }
                        IEnumerable<TimeRange> mediaDbRanges;
                        try
                        {
                            // Asks the database which ranges between CurrentTime and the job end
                            // can take media, using the configured group span limit and
                            // JobMinSeconds as the smallest useful range. A database error retries
                            // the whole job later.
                            mediaDbRanges = Recorder.Instance.MediaDbManager.MediaDb.GetAvailableMediaRanges(trackId.ToString(), CurrentTime, EndTime, RecorderConfig.Instance.Pipeline.GopTimeSpanLimit, TimeSpan.FromSeconds(RecorderConfig.Instance.EdgeStorage.JobMinSeconds));
                            LogDebug("MediaDbRanges=" + mediaDbRanges.Count().ToString(CultureInfo.InvariantCulture));
                        }
                        catch (DatabaseException e)
                        {
                            LogException(e, "GetAvailableMediaRanges");
                            // Database problem(s)
                            // Should retry later
                            return new JobResult() { Status = JobStatus.Retry, TaskIds = TaskIds.ToArray(), Error = e };
                        }
                        if (mediaDbRanges.Count() > 0)
                        {
                            availableSpaceCount = mediaDbRanges.Count();
                            availableSpaceCountMax = Math.Max(availableSpaceCount, availableSpaceCountMax);
                            // Only the first range is processed in this pass. The next pass
                            // queries again from the new CurrentTime.
                            MaxTimeRange = mediaDbRanges.First();                   // Get first that is stored before this edgestorage job
                            // The work range is the overlap of the media range with [CurrentTime,
                            // EndTime]. For example, range 10:00–10:30, CurrentTime 10:05 and job
                            // end 10:20 give 10:05–10:20.
                            TimeRange currentTimeRange = new TimeRange(CurrentTime < MaxTimeRange.StartTime ? MaxTimeRange.StartTime : CurrentTime,
                                MaxTimeRange.EndTime < EndTime ? MaxTimeRange.EndTime : EndTime);
                            CurrentTime = currentTimeRange.StartTime;
                            LogDebug(string.Format(CultureInfo.InvariantCulture, "Execute part: {0,2}/{1,2}", Math.Min(availableSpaceCountMax - availableSpaceCount + 1, availableSpaceCountMax), availableSpaceCountMax),
                                string.Format(CultureInfo.InvariantCulture, "Current mediaDb range: {0:yyyy-MM-dd HH:mm:ss.fffK} - {1:yyyy-MM-dd HH:mm:ss.fffK})", currentTimeRange.StartTime, currentTimeRange.EndTime));
                            TableDatabaseWriter tableDatabaseWriter = new TableDatabaseWriter(RecorderEnvironment.Instance, this);
                            // A fresh writer per range. If it cannot be initialized, the job fails
                            // without opening the device stream.
                            bool ok = tableDatabaseWriter.Initialize(DeviceId, trackId, device.LastDeviceStorageInfo); // Database live_writers (track, time_first, time_last)
                            if (!ok)
                            {
                                return new JobResult() { Status = JobStatus.Failed, TaskIds = TaskIds.ToArray(), Error = new EdgeStorageJobException("Initialize failed") };
                            }
                            try
                            {
                                // Repeats the stream pass while the device reports only a partial
                                // result and no stop is pending. A stop ends the repetition with
                                // status still set to the partial-result value.
                                do
                                {
                                    LogDebug("Opening stream");
                                    if (device.EdgeStorageHandler == null)
                                    {
                                        LogError(string.Format(CultureInfo.InvariantCulture, "{0} is null on the device! If your driver reports {1} as True, check your implementation of {2} returns the result based on {1} property value.", nameof(IDevice.EdgeStorageHandler), "EdgeStorageSupported", "EdgeStorageSupported"));
                                        return new JobResult() { Status = JobStatus.Failed, TaskIds = TaskIds.ToArray(), Error = null };
                                    }
                                    // The stream is opened from CurrentTime to the media range
                                    // end. Failing to open is treated as temporary and retried
                                    // later.
                                    if (!device.EdgeStorageHandler.OpenStream(this.StreamHwid, CurrentTime, MaxTimeRange.EndTime))
                                    {
                                        LogDebug("OpenStream failed");
                                        return new JobResult() { Status = JobStatus.Retry, TaskIds = TaskIds.ToArray(), Error = null };
                                    }
                                    try
                                    {
                                        status = ProcessEdgeStream(tableDatabaseWriter, device);
                                        if (status == JobStatus.Success)
                                        {
                                            // When the query found a single range, that range
                                            // reached the job end, so jumping CurrentTime to
                                            // EndTime ends the outer loop.
                                            if (mediaDbRanges.Count() == 1)
                                            {
                                                CurrentTime = this.EndTime; // break while - it was the last range
                                            }
                                            else
                                            {
                                                // Secure that next is greater than current time
                                                DateTime nextTime = FindNextNonStoppedDurationOrRangeEnd(CurrentTime, currentTimeRange.EndTime);
                                                // Otherwise CurrentTime moves to the start of the
                                                // next active duration inside the range, or to the
                                                // range end. If that would not move forward, it is
                                                // nudged 1 ms past the range end, so the next query
                                                // cannot return the same range again.
                                                if (nextTime > CurrentTime)
                                                {
                                                    CurrentTime = nextTime;
                                                }
                                                else
                                                {
                                                    // Based on tick? Don't really know, but lets move 1 millisecond ahead
                                                    CurrentTime = currentTimeRange.EndTime.AddMilliseconds(1);
                                                }
                                            }
                                        }
                                        else if (status == JobStatus.RetryImmidiately)
                                        {
                                            // After a partial pass that wrote data correctly, the
                                            // range start moves to CurrentTime, so groups before
                                            // it that the device sends again are skipped instead
                                            // of written twice.
                                            if (tableDatabaseWriter.AnyDataWritten && tableDatabaseWriter.LastDataWrittenOk)
                                            {
                                                MaxTimeRange.StartTime = CurrentTime;
                                            }
                                        }
                                    }
                                    catch (InvalidOperationException e)
                                    {
                                        return new JobResult() { Status = JobStatus.Failed, TaskIds = TaskIds.ToArray(), Error = e };
                                    }
                                    catch (WaitTimeoutException e)
                                    {
                                        return new JobResult() { Status = JobStatus.Retry, TaskIds = TaskIds.ToArray(), Error = e };
                                    }
                                    catch (WaitMediaStreamEventException e)
                                    {
                                        return new JobResult() { Status = JobStatus.Failed, TaskIds = TaskIds.ToArray(), Error = e };
                                    }
                                    catch (EdgeStorageJobException e)
                                    {
                                        return new JobResult() { Status = JobStatus.Failed, TaskIds = TaskIds.ToArray(), Error = e };
                                    }
                                    finally
                                    {
                                        // Runs on every exit from the pass, including the returns
                                        // in the catch blocks, so the device stream is never left
                                        // open.
                                        device.EdgeStorageHandler.CloseStream();
                                    }
                                }
                                while (status == JobStatus.RetryImmidiately && !device.EdgeStorageHandler.StopPending);
                            }
                            catch (DriverNotLoadedException e)
                            {
                                LogException(e, "DriverNotLoadedException");
                                // Should retry later
                                return new JobResult() { Status = JobStatus.Retry, TaskIds = TaskIds.ToArray(), Error = e };
                            }
                            finally
                            {
                                // Runs even when the pass fails. Whatever was written is archived
                                // and reported, so partial data becomes playable and is not lost.
                                tableDatabaseWriter.Close();
                                if (tableDatabaseWriter.AnyDataWritten)
                                {
                                    // Rename table to archive-table (including stream information)
                                    // so that playback will pick it up directly
                                    bool tableArchived = tableDatabaseWriter.MakeTableArchiveOfOtherTable();
                                    // Reports only the range of this pass. The full job range is
                                    // reported once at the end unless this pass already covered
                                    // it.
                                    if (tableArchived)
                                    {
                                        // Signal new media added to live-cache, so that it will be available to playback as soon as possible
                                        // We cannot use the GetAvailableMediaRanges to signal the full job, because some media is not calculated as such
                                        // due to the natural holes it has - some of it is changed to an edge-type track
                                        SignalMediaCommitedToDatabase(currentTimeRange.StartTime, currentTimeRange.EndTime);
                                        // When one range spans the whole job, the report above
                                        // already covers everything, so the final full-range
                                        // report is skipped.
                                        if (currentTimeRange.StartTime == StartTime && currentTimeRange.EndTime == EndTime)
                                        {
                                            completeSequenceEntry = false; // No need to send two, when only one job is needed
                                        }
                                    }
                                }
                            }

                            // Any final status other than Success ends the outer loop. The
                            // partial-result status falls through and the next pass queries again.
                            if (status == JobStatus.Stopped || status == JobStatus.Retry || status == JobStatus.Failed)
                            {
                                LogDebug("Execute: Exit loop");
                                break;  // while
                            }
                        }
                        else
                        {
                            // No space available, end this job - caused by non guarantee that recorded data is stored
                            CurrentTime = this.EndTime;
                            // The database offered no range to fill, so the job ends as done.
                            // Tasks whose durations ended before the job end are reported as
                            // succeeded.
                            LogDebug("Done (no retrieval)", "No room for data in MediaDb");
                            FireJobProgressUpdated(this.EndTime);
                            FirePartialJobResultUpdated(this.EndTime);
                        }
                    }
                    // Reports the whole job range, including stretches that were not written, so
                    // that any listener waiting on the job range gets a final update.
                    if (completeSequenceEntry)
                    {
                        SignalMediaCommitedToDatabase(StartTime, this.EndTime);
                    }
                    // Stopped and Success come back here. Any other exit returned earlier, each
                    // with its own error.
                    return new JobResult() { Status = status, TaskIds = TaskIds.ToArray(), Error = null };
                }
                finally
                {
                    _running = false;
                }
            }

            /// <summary>
            /// Reads frames until the job ends, the device asks to stop, a write fails or the
            /// stream has no more frames. Frames are grouped, and only complete groups are written.
            /// The return value tells Execute to finish the range, retry later or reopen at once.
            /// Errors that Execute handles are rethrown.
            /// </summary>
            private JobStatus ProcessEdgeStream(TableDatabaseWriter tableDatabaseWriter, IDevice device)
            {
                // Remembered to detect a partial pass that made no progress.
                DateTime lastCurrentTime = this.CurrentTime;
                // Create collector that matches the device
                using (IFrameCollector frameCollector = FrameCollectorFactory.CreateFrameCollector(device.DeviceType))
                {
                    List<GenericFrame> completeFrames = new List<GenericFrame>();
                    List<GenericGop> completeGops = new List<GenericGop>();
                    try
                    {
                        // A failed write ends the loop at once. The write failure check after the
                        // loop turns it into Retry.
                        while (!device.EdgeStorageHandler.StopPending && tableDatabaseWriter.LastDataWrittenOk)
                        {
                            CheckDurationStopped();
                            if (IsJobStopped())
                            {
                                LogDebug("All durations stopped");
                                return JobStatus.Stopped;
                            }
                            // True when no duration is left active, that is when all are stopped
                            // or finished, so there is nothing left to write and the pass counts
                            // as a success.
                            if (CheckForNonStoppedDurations())
                            {
                                LogDebug("All durations done");
                                return JobStatus.Success;
                            }
                            ReadOnlySharedBuffer frame = null;
                            try
                            {
                                try
                                {
                                    // A null frame is treated like the end of the stream.
                                    frame = device.EdgeStorageHandler.GetNextFrame();
                                    if (frame == null) // Check seems to be necessary in tests, so apply for real implementations too
                                    {
                                        throw new NoDataException();
                                    }
                                }
                                catch (InvalidOperationException e)
                                {
                                    LogError("InvalidOperationException", e.Message);
                                    throw;
                                }
                                catch (WaitTimeoutException)
                                {
                                    LogDebug("WaitTimeoutException");
                                    throw;
                                }
                                catch (WaitMediaStreamEventException)
                                {
                                    LogError("WaitMediaStreamEventException");
                                    throw;
                                }
                                catch (NoDataException)
                                {
                                    LogDebug("NoDataException");
                                    // Running out of frames is the normal end of a pass. The
                                    // device's retrieve status afterwards decides whether more is
                                    // pending.
                                    break; // while - (no more frames available)
                                }

                                frameCollector.AddFrame(frame, completeFrames, completeGops);
                            }
                            finally
                            {
                                if (frame != null)
                                {
                                    // Each frame is disposed right after it is handed to the
                                    // collector, whether adding it succeeded or not.
                                    frame.Dispose();
                                }
                            }

                            try
                            {
                                // Writes every group completed by this frame and moves CurrentTime
                                // past the last group written or skipped.
                                HandleCompletedFrameGroups(tableDatabaseWriter, completeGops, out DateTime lastWrittenTimeStamp);

                                if (tableDatabaseWriter.AnyDataWritten && tableDatabaseWriter.LastDataWrittenOk)
                                {
                                    // Don't fire for every frame - only when it is needed
                                    this.FireJobProgressUpdated(lastWrittenTimeStamp);
                                    FirePartialJobResultUpdated(lastWrittenTimeStamp);
                                    // A recorder shutdown ends the pass with Retry. The data
                                    // already written stays, and the job resumes from CurrentTime
                                    // later.
                                    if (EdgeStorageManager.Instance.isStopping)
                                    {
                                        return JobStatus.Retry;
                                    }

                                    // Throttling is applied to the bytes of the groups just
                                    // handled. For example, two groups of 400 KB and 600 KB make
                                    // the limits object account for 1 MB before the next frame is
                                    // read.
                                    ulong sizeOfGops = 0;
                                    foreach (GenericGop completeGop in completeGops)
                                    {
                                        sizeOfGops += (ulong)completeGop.DataSize;
                                    }
                                    if (sizeOfGops > 0)
                                    {
                                        this.EdgeStorageLimits.CheckBandwidthAndWait((ulong)sizeOfGops);
                                    }
                                }

                                // Reaching the job end flushes the groups still being built in the
                                // collector and writes them before the pass reports success.
                                if (this.CurrentTime >= this.EndTime)
                                {
                                    // Add in-flight media not yet added
                                    frameCollector.Flush(completeGops);

                                    // Check again in case flush gave new gops
                                    HandleCompletedFrameGroups(tableDatabaseWriter, completeGops, out _);
                                    LogDebug("Status: Done", "Endtime reached.");
                                    return JobStatus.Success;
                                }
                            }
                            finally
                            {
                                // The groups are disposed after every frame, so memory is returned
                                // at once and no group is written twice.
                                CleanupCompletedFrameGroups(completeGops);
                            }
                        }   // while loop

                        if (device.EdgeStorageHandler.StopPending)
                        {
                            LogDebug("Device stopping");
                            return JobStatus.Retry;
                        }
                    }
                    finally
                    {
                        // Runs on every way out of the loop. The rest of the collector is flushed
                        // and written only if writing still works, then the groups are disposed.
                        frameCollector.Flush(completeGops);

                        try
                        {
                            if (tableDatabaseWriter.LastDataWrittenOk)
                            {
                                HandleCompletedFrameGroups(tableDatabaseWriter, completeGops, out DateTime lastWrittenTimeStamp);
                                if (tableDatabaseWriter.AnyDataWritten && tableDatabaseWriter.LastDataWrittenOk)
                                {
                                    // Don't fire for every frame - only when it is needed
                                    this.FireJobProgressUpdated(lastWrittenTimeStamp);
                                    FirePartialJobResultUpdated(lastWrittenTimeStamp);
                                }
                            }
                        }
                        finally
                        {
                            CleanupCompletedFrameGroups(completeGops);
                        }
                        // Secure cuts on write so that playback does not try to play media aross the edge-gap
                        if (tableDatabaseWriter.AnyDataWritten && tableDatabaseWriter.LastDataWrittenOk)
                        {
                            // Marks a break in the written sequence, so playback does not join
                            // this media with media written later across a gap.
                            tableDatabaseWriter.BreakSequence();
                        }
                    }
                }

                // A failed write turns any other outcome into Retry, so the job tries the range
                // again later.
                if (!tableDatabaseWriter.LastDataWrittenOk)
                {
                    LogError("Write failed", "Job is sent to retry");
                    return JobStatus.Retry;
                }

                // Asks the device how complete the finished pass was. All ends the range, Partial
                // asks for another pass at once, DeviceError retries later, and the other values
                // throw.
                RetrieveStatus status = device.EdgeStorageHandler.Status();
                switch (status)
                {
                    case RetrieveStatus.All:
                        LogDebug("Status: Done", "RetrieveStatus returned 'All'.");
                        return JobStatus.Success;
                    case RetrieveStatus.Partial:
                        // If the pass wrote nothing, CurrentTime moves forward 1 ms so the
                        // reopened stream starts later and cannot return exactly the same result
                        // again.
                        if (this.CurrentTime == lastCurrentTime)
                        {
                            this.CurrentTime = this.CurrentTime.AddMilliseconds(1);
                        }
                        LogDebug("Status: RetryNow", "RetrieveStatus returned 'Partial'. Must try again immediately.");
                        return JobStatus.RetryImmidiately;
                    case RetrieveStatus.InternalError:
                        LogDebug("Status: Error", "RetrieveStatus returned 'InternalError'.");
                        throw new EdgeStorageJobException("RetrieveStatus returned 'InternalError'");
                    case RetrieveStatus.DeviceError:
                        LogDebug("Status: RetryLater", "RetrieveStatus returned 'DeviceError'. Must try again later.");
                        return JobStatus.Retry;
                    default:
                        LogError("Unexpected status", "RetrieveStatus returned unexpected value");
                        throw new EdgeStorageJobException("RetrieveStatus returned unexpected value");
                }
            }

            /// <summary>
            /// Writes each group that lies inside the current media range and the job, and moves
            /// CurrentTime to 1 ms after the last group handled. lastWrittenTimeStamp stays
            /// DateTime.MinValue when nothing was written.
            /// </summary>
            private void HandleCompletedFrameGroups(TableDatabaseWriter tableDatabaseWriter, List<GenericGop> completedFrameGroups, out DateTime lastWrittenTimeStamp)
            {
                lastWrittenTimeStamp = DateTime.MinValue;
                foreach (var gop in completedFrameGroups)
                {
                    // Groups that begin before the range start were written before or fall outside
                    // the range. They are skipped, but CurrentTime still moves past them. For
                    // example, a group ending 10:04:59.000 moves CurrentTime to 10:04:59.001.
                    if (gop.BeginTimestamp < MaxTimeRange.StartTime)
                    {
                        if (gop.EndTimestamp >= this.CurrentTime) // Should never be equal for two gops (next iframe)
                        {
                            this.CurrentTime = gop.EndTimestamp.AddMilliseconds(1);
                        }
                        LogDebug("Skipping gop", "Gop begin timestamp is before current time range: " +
                            $"Gop BeginTimestamp {gop.BeginTimestamp:yyyy-MM-dd HH:mm:ss.fffK} - " +
                            $"Gop EndTimestamp {gop.EndTimestamp:yyyy-MM-dd HH:mm:ss.fffK}");
                        continue;
                    }
                    // A group past the job end or the range end sets CurrentTime to EndTime
                    // without being written, which makes the stream loop report success and end
                    // the range.
                    if (gop.BeginTimestamp > this.EndTime || gop.EndTimestamp > MaxTimeRange.EndTime)
                    {
                        this.CurrentTime = this.EndTime;
                        LogDebug("Skipping gop", "Gop end timestamp is after current time range: " +
                            $"Gop BeginTimestamp {gop.BeginTimestamp:yyyy-MM-dd HH:mm:ss.fffK} - " +
                            $"Gop EndTimestamp {gop.EndTimestamp:yyyy-MM-dd HH:mm:ss.fffK}");
                        continue;
                    }
                    tableDatabaseWriter.WriteGop(gop);

                    lastWrittenTimeStamp = gop.EndTimestamp;
                    // The next expected position is 1 ms after the group's end, and later progress
                    // and range logic use it.
                    this.CurrentTime = gop.EndTimestamp.AddMilliseconds(1);
                }
            }

            // Must cleanup gops, because otherwise the memory will not be released until garbage collect (that happens sporadically)
            private static void CleanupCompletedFrameGroups(List<GenericGop> completedFrameGroups)
            {
                foreach (GenericGop gop in completedFrameGroups)
                {
                    gop.Dispose();
                }
                // Clearing after disposal keeps the same list usable for the next frame without
                // holding disposed groups.
                completedFrameGroups.Clear();
            }

            /// <summary>
            /// Acknowledges stop requests while the job runs: a duration flagged to stop is marked
            /// finished once, and its task gets a Stopped partial result.
            /// </summary>
            private void CheckDurationStopped()
            {
                foreach (EdgeStorageJobDuration x in _durations)
                {
                    if (x.Stop && !x.Finished)
                    {
                        LogDebug("Duration stopped");
                        x.Finished = true;
                        if (x.TaskId.HasValue)
                        {
                            FirePartialJobStopped(x.TaskId.Value);
                        }
                    }
                }
            }

            /// <summary>
            /// Returns true when no duration is left active (all are stopped or finished), so the
            /// name reads opposite to the result.
            /// </summary>
            private bool CheckForNonStoppedDurations()
            {
                foreach (EdgeStorageJobDuration x in _durations)
                {
                    if (!x.Stop && !x.Finished)
                    {
                        return false;
                    }
                }
                return true;
            }

            /// <summary>
            /// Flags every duration of the task. A waiting job also gets the duration marked
            /// finished here, while a running job leaves that to CheckDurationStopped so that it
            /// reports the stop itself.
            /// </summary>
            public void StopJob(long taskId)
            {
                foreach (var x in _durations)
                {
                    if (x.TaskId.HasValue)
                    {
                        if (x.TaskId.Value.Equals(taskId))
                        {
                            x.Stop = true;
                            if (!x.Finished) // Flagged durations does not get this set - remember that 1 job has the same duration for multiple tasks
                            {
                                // Not finished and not running - flag as finished
                                if (!_running)
                                {
                                    LogDebug("Job is cancelling");
                                    x.Finished = true;
                                }
                            }
                        }
                    }
                }
            }

            public bool IsJobStopped()
            {
                // True only when every duration was both stopped and finished. Durations finished
                // by being written do not count, and an empty list gives true.
                return _durations.TrueForAll(x => x.Stop && x.Finished);
            }

            public ReadOnlyCollection<long> TaskIds
            {
                get
                {
                    // Durations without a task id are left out, so jobs from TryRegisterJob report
                    // no ids and their events reach no task.
                    return _durations.Where(x => x.TaskId.HasValue).Select(x => x.TaskId.Value).ToList().AsReadOnly();
                }
            }

            /// <summary>
            /// The start of the earliest later active duration, if it starts before rangeEnd, else
            /// rangeEnd. For example, current 10:05, rangeEnd 10:20 and active durations starting
            /// 10:10 and 10:15 give 10:10.
            /// </summary>
            private DateTime FindNextNonStoppedDurationOrRangeEnd(DateTime currentTime, DateTime rangeEnd)
            {
                var ndurations = _durations.Where(d => d.StartTime > currentTime && !d.Stop && !d.Finished);
                DateTime maxTime = rangeEnd;
                if (ndurations.Any())
                {
                    var minStartTime = ndurations.Min(x => x.StartTime);
                    if (minStartTime < rangeEnd)
                    {
                        maxTime = minStartTime;
                    }
                }
                return maxTime;
            }

            private void FireJobProgressUpdated(DateTime currentTime)
            {
                EventHandler<EdgeStorageJobProgressEventArgs> handler = JobProgressUpdated;
                if (handler != null)
                {
                    foreach (EdgeStorageJobDuration duration in this.Durations)
                    {
                        if (duration.TaskId.HasValue && duration.StartTime <= currentTime && duration.EndTime >= currentTime)
                        {
                            // Percentage of the duration covered at currentTime. For duration
                            // 10:00–10:10 and currentTime 10:03 this gives 30.
                            int progress = (int)Math.Round(((currentTime.Ticks - duration.StartTime.Ticks) * 100.0) / (duration.EndTime.Ticks - duration.StartTime.Ticks));
                            if (progress < 0)
                            {
                                progress = 0;
                            }
                            else if (progress > 100)
                            {
                                progress = 100;
                            }
                            DateTime utcNow = DateTime.UtcNow;
                            if (duration.LastProgress != progress)
                            {
                                // Changes are reported at most once a second, except 0 and 100,
                                // which are always reported so that start and end are never lost.
                                if (progress != 0 && progress != 100 && utcNow - duration.LastProgressTime < TimeSpan.FromSeconds(1))
                                {
                                    continue; // Fire this event not more than once a second - except at start and end of processing this duration
                                }
                                duration.LastProgress = progress;
                                duration.LastProgressTime = utcNow;
                                handler(this, new EdgeStorageJobProgressEventArgs(duration.TaskId.Value, progress));
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Every task duration that ended before currentTime is reported as succeeded once. It
            /// is marked finished first, even when no handler is attached, so it is never reported
            /// again and no longer counts as active.
            /// </summary>
            private void FirePartialJobResultUpdated(DateTime currentTime)
            {
                foreach (EdgeStorageJobDuration duration in this.Durations)
                {
                    if (duration.TaskId.HasValue && !duration.Finished && duration.EndTime < currentTime)
                    {
                        duration.Finished = true; // Prevent repeated firings
                        EventHandler<EdgeStorageJobPartialResultEventArgs> handler = JobPartialResultUpdated;
                        if (handler == null)
                        {
                            continue;
                        }
                        handler(this, new EdgeStorageJobPartialResultEventArgs(new JobResult() { TaskIds = new long[] { duration.TaskId.Value }, Status = JobStatus.Success, Error = null }));
                    }
                }
            }

            /// <summary>
            /// Reports one task as stopped while the rest of the job continues, and does nothing
            /// when no handler is attached.
            /// </summary>
            private void FirePartialJobStopped(long taskId)
            {
                EventHandler<EdgeStorageJobPartialResultEventArgs> handler = JobPartialResultUpdated;
                if (handler == null)
                {
                    return;
                }
                handler(this, new EdgeStorageJobPartialResultEventArgs(new JobResult() { TaskIds = new long[] { taskId }, Status = JobStatus.Stopped, Error = null }));
            }

            /// <summary>
            /// The committed range is passed on without waiting, and the call's return value is not
            /// used.
            /// </summary>
            private void SignalMediaCommitedToDatabase(DateTime startTime, DateTime endTime)
            {
                Recorder.Instance.CommunicationManager.ReportMediaCommittedToDatabaseAsync(this.DeviceId, startTime, endTime);
            }
        }

        /// <summary>
        /// One recorder run. LastRegisteredTime is the last moment the run was known to be alive,
        /// and it is saved so a later run can tell how long this one lasted.
        /// </summary>
        private class RecorderSequence
        {
            public DateTime StartTime { get; set; }
            public DateTime LastRegisteredTime { get; set; }

            public RecorderSequence(DateTime startTime, DateTime lastRegisteredTime)
            {
                this.StartTime = startTime;
                this.LastRegisteredTime = lastRegisteredTime;
            }
        }

        /// <summary>
        /// The newest frame time seen for one device. It is saved and reloaded so the value
        /// survives restarts.
        /// </summary>
        private class DeviceEntry
        {
            public Guid DeviceId { get; set; }
            public DateTime LastFrameTime { get; set; }

            public DeviceEntry(Guid deviceId, DateTime lastFrameTime)
            {
                DeviceId = deviceId;
                LastFrameTime = lastFrameTime;
            }
        }

        /// <summary>
        /// RetryImmidiately is used only inside Execute, to reopen the device stream for the same
        /// range at once. The other values are final results handled by ExecuteJob.
        /// </summary>
        private enum JobStatus
        {
            Success = 0,
            Retry,
            RetryImmidiately,
            Failed,
            Stopped
        }

        private class JobResult
        {
            public JobStatus Status { get; set; }
            public Exception Error { get; set; }
            public long[] TaskIds { get; set; }
        }

        /// <summary>
        /// Every save writes the temporary file first and then copies it over the main file.
        /// LoadXml falls back to the temporary file when the main one is missing or unreadable.
        /// </summary>
        private static string MainTempFileName
        {
            get
            {
                return Path.Combine(RecorderConfig.Instance.Files.CommonApplicationDataFolder, "EdgeStorage (temp).xml");
            }
        }

        private static string MainFileName
        {
            get
            {
                return Path.Combine(RecorderConfig.Instance.Files.CommonApplicationDataFolder, "EdgeStorage.xml");
            }
        }

        private static string FinishedJobsTempFileName
        {
            get
            {
                return Path.Combine(RecorderConfig.Instance.Files.CommonApplicationDataFolder, "EdgeStorageFinishedJobs (temp).xml");
            }
        }

        private static string FinishedJobsFileName
        {
            get
            {
                return Path.Combine(RecorderConfig.Instance.Files.CommonApplicationDataFolder, "EdgeStorageFinishedJobs.xml");
            }
        }

        /// <summary>
        /// Periodic housekeeping. It refreshes the current run's alive time, drops jobs and
        /// finished records of devices no longer configured, retires jobs of disabled or non-edge
        /// devices, polls last frame times, prunes old recorder sequences, saves the main file and
        /// re-arms itself. Once Stop has begun, it returns without re-arming.
        /// </summary>
        private void CheckTimer_Callback(object state)
        {
            // Refreshed first, before the slow device polling, so the time is up to date even when
            // the callback returns early because of a stop.
            using (_lock.WriterLock)
            {
                currentRecorderSequence.LastRegisteredTime = DateTime.UtcNow;
            }
            if (isStopping)
            {
                return;
            }

            Guid[] availableDevices = Recorder.Instance.ConfigurationDatasetHolder.GetDeviceIds(true);
            using (_lock.WriterLock)
            {
                // An empty id list leaves both job dictionaries untouched, but the device list
                // below is still cleared, because RemoveAll then removes every entry.
                HashSet<Guid> availableIds = new HashSet<Guid>(availableDevices);

                // Remove unavailable devices from registered jobs
                if (availableIds.Count > 0)
                {
                    foreach (var kv in registeredJobs)
                    {
                        if (!availableIds.Contains(kv.Key))
                        {
                            // No device - remove all listed jobs (should not exist)
                            foreach (var job in kv.Value)
                            {
                                job.LogInfo("JOB REMOVED", "Periodic check - Device does not exists in configuration");
                                // Jobs of devices no longer configured fail with Unknown device
                                // and are cleared. Unlike disabled devices below, they are not
                                // kept as finished.
                                FireTaskStatusUpdated(job.TaskIds.ToArray(), 100, EdgeTaskState.Failed, new EdgeStorageJobException("Unknown device"));
                            }
                            kv.Value.Clear();
                        }
                    }
                    // The dictionary is rebuilt without emptied lists, because removing keys
                    // inside the foreach above would break the enumeration.
                    registeredJobs = registeredJobs.Where(x => x.Value.Count > 0).ToDictionary(x => x.Key, x => x.Value); // Must remove empty lists

                    // Finished records of devices that are no longer configured are dropped for
                    // good, and the file is marked for saving.
                    finishedJobs = finishedJobs.Where(x => availableIds.Contains(x.Key)).ToDictionary(x => x.Key, x => x.Value); // Must remove empty lists
                    saveFinishedJobs = true;
                }
                devices.RemoveAll(d => !availableIds.Contains(d.DeviceId));
            }

            foreach (Guid deviceId in availableDevices)
            {
                if (isStopping)
                {
                    break;
                }

                // Devices are polled one by one without the lock, which is taken only around each
                // update, so jobs can start and queries can run during a long poll.
                VideoOS.Recorder.ObjectModel.Device device = Recorder.Instance.Engine.DriverManager.GetDeviceInstance(deviceId);
                if (device == null)
                {
                    continue;
                }

                // Waiting jobs of a disabled device, or of one replaced by a device without edge
                // support, are moved to finished and their tasks fail. Running jobs are left to
                // finish on their own.
                if (!device.Enabled || !device.IsEdgeStorageDevice)
                {
                    using (_lock.WriterLock)
                    {
                        // Remove unavailable devices from registered jobs
                        if (registeredJobs.TryGetValue(deviceId, out List<EdgeStorageJob> jobs))
                        {
                            foreach (var job in jobs)
                            {
                                job.LogInfo("JOB REMOVED", "Periodic check - Device not enabled (or replaced to one without edge support)");
                                if (!finishedJobs.TryGetValue(job.DeviceId, out List<EdgeStorageJob> finishedJobList))
                                {
                                    finishedJobList = new List<EdgeStorageJob>();
                                    finishedJobs[job.DeviceId] = finishedJobList;
                                }
                                finishedJobList.Add(job);
                                saveFinishedJobs = true;
                                FireTaskStatusUpdated(job.TaskIds.ToArray(), 100, EdgeTaskState.Failed, new EdgeStorageJobException("Device is disabled"));
                            }
                            _ = registeredJobs.Remove(deviceId);
                        }
                        _ = devices.RemoveAll(d => d.DeviceId == device.Id);
                    }
                }
                else
                {
                    if (device.MediaStreamHandler != null)
                    {
                        // Only devices that return a timestamp update their entry. One that has
                        // not returned one keeps its previous value.
                        if (device.MediaStreamHandler.GetLastFrameTimestamp(out DateTime lastFrameTime))
                        {
                            // Lock while updating shared data structures
                            using (_lock.WriterLock)
                            {
                                DeviceEntry entry = devices.FirstOrDefault(d => d.DeviceId == deviceId);
                                if (entry == null)
                                {
                                    devices.Add(new DeviceEntry(deviceId, lastFrameTime));
                                }
                                else
                                {
                                    entry.LastFrameTime = lastFrameTime;
                                }
                            }
                        }
                    }
                }
            }

            using (_lock.WriterLock)
            {
                if (isStopping)
                {
                    return;
                }
                // With no devices, every earlier run is dropped. Otherwise runs last alive before
                // the oldest device frame go. For example, with last frames at 09:00 and 11:00, a
                // run last registered at 08:30 is removed and one last registered at 09:30 is
                // kept.
                currentRecorderSequence.LastRegisteredTime = DateTime.UtcNow;
                if (devices.Count == 0)
                {
                    _ = recorderSequences.RemoveAll(r => r != currentRecorderSequence);
                }
                else
                {
                    var smallestFrameTime = devices.Min(d => d.LastFrameTime);
                    _ = recorderSequences.RemoveAll(r => r.LastRegisteredTime < smallestFrameTime && r != currentRecorderSequence);
                }
                // Saved and re-armed while the writer lock is still held, so a concurrent Stop
                // cannot slip in between the stop check and re-arming.
                WriteXml();
                checkTimer.Change(RecorderConfig.Instance.EdgeStorage.PeriodicUpdateMilliseconds, Timeout.Infinite);
            }
        }

        /// <summary>
        /// Writes the finished-jobs file only when something changed since the last save, and
        /// always re-arms itself.
        /// </summary>
        private void WriteFinishedJobsTimer_Callback(object state)
        {
            using (_lock.WriterLock)
            {
                if (saveFinishedJobs)
                {
                    WriteFinishedJobsToXml();
                }
                writeFinishedJobsTimer.Change(RecorderConfig.Instance.EdgeStorage.WriteFinishedJobsXmlMilliseconds, Timeout.Infinite);
            }
        }

        private void WriteXml()
        {
            // A failover installation neither writes nor reads these files, so its state lasts
            // only for the life of the process.
            if (RecorderConfig.Instance.FailoverServer.InstalledAsFailoverServer)
            {
                return;
            }

            using (_lock.WriterLock)
            {
                // Write data to temporary file
                string fullFileName = MainTempFileName;
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.Encoding = Encoding.Unicode;
                settings.Indent = true;
                // Opens the temporary file with up to five attempts, 500 ms apart, because another
                // process may briefly hold it open.
                using (StreamWriter sw = CreateStreamWriter(fullFileName, false, Encoding.Unicode))
                {
                    using (XmlWriter xmlWriter = XmlWriter.Create(sw, settings)) // underlying stream will be closed automatically
                    {
                        xmlWriter.WriteStartDocument(true);
                        xmlWriter.WriteStartElement("EdgeStorage");
                        xmlWriter.WriteStartElement("Recorder");
                        xmlWriter.WriteStartElement("Sequences");
                        foreach (var recorderSequence in recorderSequences.OrderBy(s => s.StartTime))
                        {
                            xmlWriter.WriteStartElement("Sequence");
                            xmlWriter.WriteAttributeString("StartTime", recorderSequence.StartTime.ToString("o", CultureInfo.InvariantCulture));
                            xmlWriter.WriteAttributeString("LastRegisteredTime", recorderSequence.LastRegisteredTime.ToString("o", CultureInfo.InvariantCulture));
                            xmlWriter.WriteEndElement();
                        }
                        xmlWriter.WriteEndElement();
                        xmlWriter.WriteEndElement();

                        xmlWriter.WriteStartElement("Devices");
                        foreach (DeviceEntry device in devices)
                        {
                            xmlWriter.WriteStartElement("Device");
                            xmlWriter.WriteAttributeString("Id", device.DeviceId.ToString());
                            xmlWriter.WriteAttributeString("LastFrameTime", device.LastFrameTime.ToString("o", CultureInfo.InvariantCulture));
                            xmlWriter.WriteEndElement();
                        }
                        xmlWriter.WriteEndElement();

                        xmlWriter.WriteStartElement("PendingJobs");
                        // Running jobs come first, then waiting ones. Loading puts all of them
                        // back into the waiting queue and sorts each device's list by start.
                        foreach (EdgeStorageJob job in runningJobs.Values.SelectMany(jobs => jobs, (jobs, job) => job))
                        {
                            WriteXmlJob(xmlWriter, job);
                        }
                        foreach (EdgeStorageJob job in registeredJobs.Values.SelectMany(jobs => jobs, (jobs, job) => job))
                        {
                            WriteXmlJob(xmlWriter, job);
                        }
                        xmlWriter.WriteEndElement();

                        xmlWriter.WriteEndElement();
                        xmlWriter.WriteEndDocument();
                    } // underlying stream closed automatically
                }

                // Replace old file with temporary file
                string fileName = MainFileName;
                // The main file is replaced only after the temporary file is complete, so a crash
                // during writing leaves the previous main file intact.
                ReplaceFileWithTempFile(fullFileName, fileName);
            }
        }

        private void WriteFinishedJobsToXml()
        {
            if (RecorderConfig.Instance.FailoverServer.InstalledAsFailoverServer)
            {
                return;
            }

            using (_lock.WriterLock)
            {
                // Write data to temporary file
                string fullFileName = FinishedJobsTempFileName;
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.Encoding = Encoding.Unicode;
                settings.Indent = true;
                using (StreamWriter sw = CreateStreamWriter(fullFileName, false, Encoding.Unicode))
                {
                    using (XmlWriter xmlWriter = XmlWriter.Create(sw, settings)) // underlying stream will be closed automatically
                    {
                        xmlWriter.WriteStartDocument(true);
                        xmlWriter.WriteStartElement("EdgeStorage");

                        xmlWriter.WriteStartElement("FinishedJobs");
                        foreach (EdgeStorageJob job in finishedJobs.Values.SelectMany(jobs => jobs, (jobs, job) => job))
                        {
                            WriteXmlJob(xmlWriter, job);
                        }
                        xmlWriter.WriteEndElement();

                        xmlWriter.WriteEndElement();
                        xmlWriter.WriteEndDocument();
                    } // underlying stream closed automatically
                }

                // Replace old file with temporary file
                string fileName = FinishedJobsFileName;
                ReplaceFileWithTempFile(fullFileName, fileName);
                // The flag is cleared only after the copy succeeded. If the copy throws, the
                // change stays marked and the next pass tries again.
                saveFinishedJobs = false;
            }
        }

        /// <summary>
        /// Copies the temporary file over the target with retries, sets its access rule, then
        /// deletes the temporary file. A delete that fails twice is ignored, and the stale
        /// temporary file is harmless because LoadXml prefers the main file.
        /// </summary>
        private static void ReplaceFileWithTempFile(string tempFileName, string fileName)
        {
            IOActionWithRetry(() =>
            {
                File.Copy(tempFileName, fileName, true); // File will always be opened when server-start is polling for server-command service - so the copy must have retries
            });
            IOActionWithRetry(() =>
            {
                EnsureEveryoneFullControl(fileName);
            });
            // One more delete attempt after 500 ms, only for an access error. Any IO failure is
            // ignored.
            try
            {
                File.Delete(tempFileName);
            }
            catch (UnauthorizedAccessException)
            {
                Thread.Sleep(500);
                try
                {
                    File.Delete(tempFileName);
                }
                catch (UnauthorizedAccessException)
                {
                    // Ignore
                }
                catch (IOException)
                {
                    // Ignore
                }
            }
            catch (IOException)
            {
                // Ignore
            }
        }

        /// <summary>
        /// Writes a job's identity, position, run count and durations. Each duration keeps its Stop
        /// flag, but Finished is not written, so after loading only Stop survives.
        /// </summary>
        private static void WriteXmlJob(XmlWriter writer, EdgeStorageJob job)
        {
            writer.WriteStartElement("Job");
            writer.WriteAttributeString("HardwareId", job.HardwareId.ToString());
            writer.WriteAttributeString("DeviceId", job.DeviceId.ToString());
            writer.WriteAttributeString("StreamHwid", job.StreamHwid.Text);
            writer.WriteAttributeString("CurrentTime", job.CurrentTime.ToString("o", CultureInfo.InvariantCulture));
            writer.WriteAttributeString("JobNo", job.JobNo.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("RunCount", job.RunCount.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("RetryOnDiscFailure", job.RetryOnDiscFailure.ToString(CultureInfo.InvariantCulture));
            writer.WriteStartElement("Durations");
            foreach (EdgeStorageJobDuration x in job.Durations)
            {
                writer.WriteStartElement("Duration");
                writer.WriteAttributeString("StartTime", x.StartTime.ToString("o", CultureInfo.InvariantCulture));
                writer.WriteAttributeString("EndTime", x.EndTime.ToString("o", CultureInfo.InvariantCulture));
                if (x.TaskId.HasValue)
                {
                    writer.WriteAttributeString("TaskId", x.TaskId.Value.ToString(CultureInfo.InvariantCulture));
                }
                writer.WriteAttributeString("Stop", x.Stop.ToString(CultureInfo.InvariantCulture));
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
            writer.WriteEndElement();
        }

        private static StreamWriter CreateStreamWriter(string path, bool append, Encoding encoding)
        {
            // Four attempts in the loop plus the final one below make five, with up to 2 s of
            // sleep between them. Exceptions other than IOException pass straight out.
            for (int i = 5, invocationNo = 1; invocationNo < i; invocationNo++)
            {
                try
                {
                    return new StreamWriter(path, append, encoding);
                }
                catch (IOException)
                {
                    Thread.Sleep(500); // Give xml file a chance to be released
                    continue;
                }
            }
            return new StreamWriter(path, append, encoding); // Last try - may raise the IOException
        }

        /// <summary>
        /// Same five-attempt pattern as CreateStreamWriter, for any file action. Only IOException
        /// is retried.
        /// </summary>
        private static void IOActionWithRetry(Action action)
        {
            for (int i = 5, invocationNo = 1; invocationNo < i; invocationNo++)
            {
                try
                {
                    action();
                    return;
                }
                catch (IOException)
                {
                    Thread.Sleep(500); // Give xml file a chance to be released
                    continue;
                }
            }
            action(); // Last try - may raise the IOException
        }

        /// <summary>
        /// Restores runs, devices, pending jobs and finished jobs at startup. Each file is read
        /// from its main copy, or from the leftover temporary copy, which is then promoted to main.
        /// Runs under the writer lock because the loaders replace the shared collections.
        /// </summary>
        private void LoadXml()
        {
            if (RecorderConfig.Instance.FailoverServer.InstalledAsFailoverServer)
            {
                return;
            }

            var fileName = MainFileName;
            var tempFileName = MainTempFileName;
            using (_lock.WriterLock)
            {
                // If the main file loads, a leftover temporary copy is stale and deleted. If both
                // fail or are missing, the collections keep their empty starting state.
                if (LoadMainXml(fileName))                          // Try to load the actual file
                {
                    if (File.Exists(tempFileName))
                    {
                        File.Delete(tempFileName);                  // File was loaded - temporary file may be deleted
                    }
                }
                else if (LoadMainXml(tempFileName))                 // Try to load the temporary file
                {
                    // The temporary copy was complete enough to load, so it becomes the main file
                    // before it is deleted.
                    File.Copy(tempFileName, fileName, true);
                    EnsureEveryoneFullControl(fileName);
                    File.Delete(tempFileName);
                }

                fileName = FinishedJobsFileName;
                tempFileName = FinishedJobsTempFileName;
                if (LoadFinishedJobsXml(fileName))                          // Try to load the actual file
                {
                    if (File.Exists(tempFileName))
                    {
                        File.Delete(tempFileName);                  // File was loaded - temporary file may be deleted
                    }
                }
                else if (LoadFinishedJobsXml(tempFileName))                 // Try to load the temporary file
                {
                    File.Copy(tempFileName, fileName, true);
                    EnsureEveryoneFullControl(fileName);
                    File.Delete(tempFileName);
                }
            }
        }

        /// <summary>
        /// Reads every saved finished job and replaces finishedJobs only after the whole file has
        /// been read. A missing file returns false at once.
        /// </summary>
        private bool LoadFinishedJobsXml(string fileName)
        {
            if (!File.Exists(fileName))
            {
                return false;
            }
            try
            {
                Dictionary<Guid, List<EdgeStorageJob>> loadedFinishedJobs = new Dictionary<Guid, List<EdgeStorageJob>>();
                using (System.IO.StreamReader sr = new System.IO.StreamReader(fileName))
                {
                    System.Xml.XPath.XPathDocument doc = new System.Xml.XPath.XPathDocument(sr);
                    System.Xml.XPath.XPathNavigator root = doc.CreateNavigator();

                    System.Xml.XPath.XPathNodeIterator jobs = root.Select("EdgeStorage/FinishedJobs/Job");
                    while (jobs.MoveNext())
                    {
                        System.Xml.XPath.XPathNavigator job = jobs.Current;
                        EdgeStorageJob pendingJob = LoadXmlJob(job);
                        if (!loadedFinishedJobs.TryGetValue(pendingJob.DeviceId, out List<EdgeStorageJob> jobsForDevice))
                        {
                            jobsForDevice = new List<EdgeStorageJob>();
                            loadedFinishedJobs[pendingJob.DeviceId] = jobsForDevice;
                        }
                        jobsForDevice.Add(pendingJob);
                    }
                    // Replaces whatever was there, so this must run before any job can finish.
                    finishedJobs = loadedFinishedJobs;
                    return true;
                }
            }
            catch (FileNotFoundException)
            {
                // No previous installation of server
            }
            catch (DirectoryNotFoundException)
            {
                // No previous installation of server
            }
            catch (XmlException)
            {
                // Invalid file
            }

            // Only file-not-found, directory-not-found and XML errors count as an unreadable file.
            // Other exceptions, such as a bad date or id format, propagate to the caller.
            return false;
        }

        /// <summary>
        /// Reads runs, devices and pending jobs into local collections and assigns them to the
        /// shared fields only at the end, so a file that fails part way leaves the fields
        /// unchanged. Job numbers and announcements made before such a failure are not undone.
        /// </summary>
        private bool LoadMainXml(string fileName)
        {
            if (!File.Exists(fileName))
            {
                return false;
            }
            try
            {
                List<RecorderSequence> loadRecorderSequences = new List<RecorderSequence>();
                List<DeviceEntry> loadedDevices = new List<DeviceEntry>();
                Dictionary<Guid, List<EdgeStorageJob>> loadedPendingJobs = new Dictionary<Guid, List<EdgeStorageJob>>();
                using (System.IO.StreamReader sr = new System.IO.StreamReader(fileName))
                {
                    System.Xml.XPath.XPathDocument doc = new System.Xml.XPath.XPathDocument(sr);
                    System.Xml.XPath.XPathNavigator root = doc.CreateNavigator();

                    System.Xml.XPath.XPathNodeIterator sequences = root.Select("EdgeStorage/Recorder/Sequences/Sequence");
                    string dateString;
                    while (sequences.MoveNext())
                    {
                        System.Xml.XPath.XPathNavigator sequence = sequences.Current;
                        dateString = sequence.GetAttribute("StartTime", string.Empty);
                        // Times are stored in round-trip format and converted to UTC, so
                        // comparisons with UtcNow values stay consistent.
                        var startTime = DateTime.ParseExact(dateString, "o", CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal);
                        dateString = sequence.GetAttribute("LastRegisteredTime", string.Empty);
                        var lastRegisteredTime = DateTime.ParseExact(dateString, "o", CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal);
                        loadRecorderSequences.Add(new RecorderSequence(startTime, lastRegisteredTime));
                    }

                    System.Xml.XPath.XPathNodeIterator devices = root.Select("EdgeStorage/Devices/Device");
                    string attribString;
                    while (devices.MoveNext())
                    {
                        System.Xml.XPath.XPathNavigator device = devices.Current;
                        attribString = device.GetAttribute("Id", string.Empty);
                        var id = new Guid(attribString);
                        attribString = device.GetAttribute("LastFrameTime", string.Empty);
                        var lastFrameTime = DateTime.ParseExact(attribString, "o", CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal);
                        loadedDevices.Add(new DeviceEntry(id, lastFrameTime));
                    }

                    System.Xml.XPath.XPathNodeIterator jobs = root.Select("EdgeStorage/PendingJobs/Job");
                    while (jobs.MoveNext())
                    {
                        System.Xml.XPath.XPathNavigator job = jobs.Current;
                        EdgeStorageJob pendingJob = LoadXmlJob(job);
                        if (!loadedPendingJobs.TryGetValue(pendingJob.DeviceId, out List<EdgeStorageJob> jobsForDevice))
                        {
                            jobsForDevice = new List<EdgeStorageJob>();
                            loadedPendingJobs[pendingJob.DeviceId] = jobsForDevice;
                        }
                        jobsForDevice.Add(pendingJob);
                        pendingJob.LogInfo("JOB LOADED", string.Format(CultureInfo.InvariantCulture, "StreamHwid: {0}", pendingJob.StreamHwid));

                        // Each loaded job announces its range again, just as a newly added job
                        // does.
                        SignalEdgeStorageUpdated(pendingJob.DeviceId, pendingJob.StartTime, pendingJob.EndTime);
                    }

                    recorderSequences = loadRecorderSequences;
                    this.devices = loadedDevices;
                    registeredJobs = loadedPendingJobs;
                    foreach (List<EdgeStorageJob> jobList in registeredJobs.Values)
                    {
                        // Saved order puts running jobs first. Sorting restores the rule that each
                        // device's waiting list is in start order.
                        jobList.Sort(CompareEdgeStorageJobsStartTime);
                    }
                    return true;
                }
            }
            catch (FileNotFoundException)
            {
                // No previous installation of server
            }
            catch (DirectoryNotFoundException)
            {
                // No previous installation of server
            }
            catch (XmlException)
            {
                // Invalid file
            }

            return false;
        }

        /// <summary>
        /// Rebuilds one job from its XML node. JobNo and RunCount default to 0 when missing,
        /// RetryOnDiscFailure defaults to true, and a duration's Stop defaults to false.
        /// </summary>
        private static EdgeStorageJob LoadXmlJob(System.Xml.XPath.XPathNavigator jobNode)
        {
            string attribString = jobNode.GetAttribute("HardwareId", string.Empty);
            var hardwareId = new Guid(attribString);
            attribString = jobNode.GetAttribute("DeviceId", string.Empty);
            var deviceId = new Guid(attribString);
            attribString = jobNode.GetAttribute("StreamHwid", string.Empty);
            var streamHwid = new StreamHwid(attribString);
            attribString = jobNode.GetAttribute("CurrentTime", string.Empty);
            var currentTime = DateTime.ParseExact(attribString, "o", CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal);
            long jobNo = 0;
            attribString = jobNode.GetAttribute("JobNo", string.Empty);
            if (!string.IsNullOrWhiteSpace(attribString))
            {
                jobNo = long.Parse(attribString, CultureInfo.InvariantCulture);
            }
            long runCount = 0;
            attribString = jobNode.GetAttribute("RunCount", string.Empty);
            if (!string.IsNullOrWhiteSpace(attribString))
            {
                runCount = long.Parse(attribString, CultureInfo.InvariantCulture);
            }
            attribString = jobNode.GetAttribute("RetryOnDiscFailure", string.Empty);
            // Any duration with a task id forces RetryOnDiscFailure to false below, whatever the
            // attribute says, because task jobs must end with a final state.
            if (!Boolean.TryParse(attribString, out bool retryOnDiscFailure))
            {
                retryOnDiscFailure = true;
            }

            System.Xml.XPath.XPathNodeIterator durationNodes = jobNode.Select("Durations/Duration");
            var loadedDurations = new List<EdgeStorageJobDuration>();
            while (durationNodes.MoveNext())
            {
                System.Xml.XPath.XPathNavigator duration = durationNodes.Current;
                attribString = duration.GetAttribute("StartTime", string.Empty);
                var startTime = DateTime.ParseExact(attribString, "o", CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal);
                attribString = duration.GetAttribute("EndTime", string.Empty);
                var endTime = DateTime.ParseExact(attribString, "o", CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal);
                long? taskId = null;

                attribString = duration.GetAttribute("TaskId", string.Empty);
                if (!String.IsNullOrWhiteSpace(attribString))
                {
                    taskId = Int64.Parse(attribString, CultureInfo.InvariantCulture);
                    retryOnDiscFailure = false; // Task will signal whether it was a success or not (no more retries)
                }

                attribString = duration.GetAttribute("Stop", string.Empty);
                if (!Boolean.TryParse(attribString, out bool stop))
                {
                    stop = false;
                }

                var jobDuration = new EdgeStorageJobDuration(startTime, endTime, taskId);
                jobDuration.Stop = stop;
                loadedDurations.Add(jobDuration);
            }
            // A job saved without a number gets the next counter value. Otherwise the counter is
            // raised to at least the stored number, so numbers given later by AddNewJob do not
            // repeat it.
            if (jobNo == 0)
            {
                jobNo = ++jobNoCounter;
            }
            else
            {
                jobNoCounter = Math.Max(jobNo, jobNoCounter);
            }
            return new EdgeStorageJob(hardwareId, deviceId, streamHwid, currentTime, loadedDurations, jobNo, runCount, retryOnDiscFailure);
        }

        /// <summary>
        /// Removes every existing rule for the world (Everyone) identity on the file and adds one
        /// rule that allows it Read access. Other identities' rules are left as they are.
        /// </summary>
        private static void EnsureEveryoneFullControl(string filePath)
        {
            FileSecurity fileSecurity = File.GetAccessControl(filePath, AccessControlSections.Access);
            SecurityIdentifier sid = new SecurityIdentifier(WellKnownSidType.WorldSid, null);
            FileSystemAccessRule fileRule = new FileSystemAccessRule(sid, FileSystemRights.Read, AccessControlType.Allow);
            fileSecurity.PurgeAccessRules(sid);
            fileSecurity.AddAccessRule(fileRule);
            File.SetAccessControl(filePath, fileSecurity);
        }

        /// <summary>
        /// Announces a job's device and time range without waiting on the call, and its return
        /// value is not used.
        /// </summary>
        private static void SignalEdgeStorageUpdated(Guid deviceId, DateTime startTime, DateTime endTime)
        {
            Recorder.Instance.CommunicationManager.EdgeJobUpdatedAsync(deviceId, startTime, endTime);
        }
    }
}
