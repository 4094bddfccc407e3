/*
 * Runs a background thread that polls the media database for archive progress of the video pool
 * between one source and one destination bank folder. The constructor combines each bank path with
 * its folder and starts the thread at once. Each pass reads every archive link through one
 * database channel, looks for the link whose source and destination paths match, and copies its
 * video pool progress into Progress. When no matching link is reported, progress becomes 100 and
 * the status Finished. Otherwise the thread waits on the task manager's stop event between passes,
 * and ends as Abandoned when that event is signaled. Callers see the end through Status, Progress,
 * StoppedEvent or Join.
 */
using System;
using System.Globalization;
using System.Threading;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Integration.Tasks;
using VideoOS.Database;

namespace VideoOS.Recorder
{
    internal sealed class DatabaseArchiveOperationMonitor
    {
        #region Private fields

        /// <summary>
        /// Full source path (bank path plus folder), compared case-insensitively with each link's
        /// SourceBankPath on every poll.
        /// </summary>
        private string _sourceBankPath;
        private string _dstBankPath;
        private Thread _monitorThread;
        private TimeSpan _stopEventWaitTimeout;
        /// <summary>
        /// Volatile because the monitor thread writes it while other threads read it through
        /// Progress; it holds a value from 0 to 100 once a video pool has been seen.
        /// </summary>
        private volatile int _progress;
        /// <summary>
        /// Moves from Unknown to Started when the thread begins, then to exactly one of Finished,
        /// Abandoned or Failed when the loop returns.
        /// </summary>
        private volatile DatabaseArchiveOperationMonitorStatus _status;
        private readonly IRecorderEnvironment environment;
        #endregion
        #region Public properties
        public DatabaseArchiveOperationMonitorStatus Status => _status;
        public int Progress => _progress;
        /// <summary>
        /// A ManualResetEvent that the monitor thread sets once, after the final status has been
        /// stored, and that then stays signaled.
        /// </summary>
        public System.Threading.WaitHandle StoppedEvent { get; private set; }
        #endregion

        #region Private properties

        private ILogger Logger { get; set; }
        
        private IMediaDb MediaDb => environment.MediaDb;

        private ITaskManager TaskManager => environment.TaskManager;
        
        #endregion

        #region Public methods
        /// <summary>
        /// Uses a two-second pause between polls.
        /// </summary>
        public DatabaseArchiveOperationMonitor(string sourceBankPath, string sourceFolder, string dstBankPath, string dstFolder, IRecorderEnvironment recorderEnvironment, ILogger logger)
            : this(sourceBankPath, sourceFolder, dstBankPath, dstFolder, recorderEnvironment, logger, TimeSpan.FromSeconds(2)) { }

        /// <summary>
        /// Every field is assigned before the thread is started at the end, because the thread
        /// reads them as soon as it runs. The thread name includes the UTC creation time.
        /// </summary>
        public DatabaseArchiveOperationMonitor(string sourceBankPath, string sourceFolder, string dstBankPath, string dstFolder, IRecorderEnvironment recorderEnvironment, ILogger logger, TimeSpan stopEventWaitTimeout)
        {
            Logger = logger;
            environment = recorderEnvironment;
            StoppedEvent = new ManualResetEvent(false);
            // For example, a bank path "D:\Bank" with folder "Arch" gives "D:\Bank\Arch", and the
            // database must report the same string apart from letter case.
            _sourceBankPath = System.IO.Path.Combine(sourceBankPath, sourceFolder);
            _dstBankPath = System.IO.Path.Combine(dstBankPath, dstFolder);
            _progress = 0;
            _status = DatabaseArchiveOperationMonitorStatus.Unknown;
            _stopEventWaitTimeout = stopEventWaitTimeout;
            _monitorThread = new Thread(MonitorThread);
            _monitorThread.Name = string.Format(CultureInfo.InvariantCulture, "DatabaseArchiveOperation MonitorThread - {0}", DateTime.UtcNow);
            _monitorThread.Start();
        }

        /// <summary>
        /// Returns false if the monitor thread is still polling when the timeout expires.
        /// </summary>
        public bool Join(int millisecondsTimeout)
        {
            return _monitorThread.Join(millisecondsTimeout);
        }
        #endregion

        #region Private methods

        /// <summary>
        /// The final status is stored before StoppedEvent is set, so a thread woken by the event
        /// reads the final value. If OutOfMemoryException escapes the loop, neither step runs and
        /// the status stays Started.
        /// </summary>
        private void MonitorThread()
        {
            _status = DatabaseArchiveOperationMonitorStatus.Started;
            _status = MonitorThreadLoop();
            ((ManualResetEvent)this.StoppedEvent).Set();
        }

        private DatabaseArchiveOperationMonitorStatus MonitorThreadLoop()
        {
            try
            {
                using (var rawChannel = MediaDb.CreateChannel())
                {
                    do
                    {
                        try
                        {
                            bool found = false;

                            // A null result is treated like an empty list: nothing matches and the
                            // operation counts as finished.
                            ArchiveLinkProgress[] archiveLinksProgress = MediaDb.RequestArchiveInfoWithAlternateId(rawChannel);
                            if (archiveLinksProgress != null)
                            {
                                foreach (ArchiveLinkProgress archiveLinkProgress in archiveLinksProgress)
                                {
                                    // All three conditions must hold. A link without pool progress
                                    // is skipped even if its paths match.
                                    if (string.Equals(archiveLinkProgress.SourceBankPath, _sourceBankPath, StringComparison.OrdinalIgnoreCase) &&
                                        string.Equals(archiveLinkProgress.DestinationBankPath, _dstBankPath, StringComparison.OrdinalIgnoreCase) &&
                                        archiveLinkProgress.PoolProgress != null)
                                    {
                                        foreach (ArchivePoolProgress archivePoolProgress in archiveLinkProgress.PoolProgress)
                                        {
                                            // Only the video pool counts. If several matching
                                            // links or video pools appear, the last one read sets
                                            // the progress.
                                            if (archivePoolProgress.Pool == ArchivePoolType.Video)
                                            {
                                                // Caps the value at 100; for example, a reported 130
                                                // is stored as 100. Values below 100 pass through
                                                // unchanged.
                                                _progress = archivePoolProgress.Progress <= 100 ? archivePoolProgress.Progress : 100;
                                                found = true;
                                            }
                                        }
                                    }
                                }
                            }

                            // A poll that finds no matching video pool ends monitoring at once.
                            // This includes the first poll, so an operation that never appears is
                            // reported as Finished with progress 100.
                            if (!found)
                            {
                                _progress = 100;
                                return DatabaseArchiveOperationMonitorStatus.Finished;
                            }
                        }
                        catch (OutOfMemoryException)
                        {
                            // Out-of-memory is rethrown rather than logged, so the thread stops at
                            // once.
                            throw;
                        }
                        catch (Exception e)
                        {
                            // Any other error in one poll is logged, and the loop goes on to the
                            // stop-event wait and polls again.
                            Logger.LogError("MonitorThreadLoop - Failed. sourceBankPath: {0}; destBankPath: {1}; Exception: {2}", _sourceBankPath, _dstBankPath, e);
                        }
                    }
                    while (!TaskManager.StopEvent.WaitOne(_stopEventWaitTimeout));

                    // Reached only when WaitOne returns true, meaning the task manager's stop
                    // event was signaled within a wait.
                    return DatabaseArchiveOperationMonitorStatus.Abandoned;
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)
            {
                Logger.LogError("MonitorThreadLoop - Failed. sourceBankPath: {0}; destBankPath: {1}; Exception: {2}", _sourceBankPath, _dstBankPath, e);
                // Errors outside the poll loop, such as from creating or disposing the channel,
                // end monitoring as Failed.
                return DatabaseArchiveOperationMonitorStatus.Failed;
            }
        }

        #endregion
    }
}
