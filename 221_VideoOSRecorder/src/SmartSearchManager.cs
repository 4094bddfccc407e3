/*
 * Keeps the active smart searches keyed by id and serves start, status, result and cancel requests
 * for them. StartSearch validates the parameters and the device, creates a handler that owns its
 * search thread, registers it and arms a cleanup timer that runs once a minute. GetResult either
 * removes and disposes the handler or restarts it to look for the next motion. The timer cancels
 * searches nobody has polled for two minutes and disarms itself when no searches remain. The table
 * is a synchronized Hashtable; compound operations lock its SyncRoot, while registration and timer
 * rearming lock the timer object. Start must run before StartSearch because locking a null timer
 * reference throws.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Media;
using VideoOS.Recorder.ObjectModel;
using VideoOS.Recorder.WebServer;
using VideoOS.Common.Telemetry;

namespace VideoOS.Recorder
{
    internal sealed class SmartSearchManager : ISmartSearchProvider
    {
        /// <summary>
        /// Shared by the manager and passed to every search handler it creates.
        /// </summary>
        public static readonly ILogger Logger = Telemetry.ProcessLoggerFactoryInstance.CreateLogger(@"SmartSearchManager");

        private IDeviceProvider deviceProvider;
        private bool isRunning;
        private System.Threading.Timer cleanupTimer;
        /// <summary>
        /// Maps each search id to its ISearchHandler.
        /// </summary>
        private Hashtable currentSearches;
        private const int EXPERATIONTIMEMINUTES = 2;
        private const int RUNCLEANMINUTES = 1;

        public SmartSearchManager(IDeviceProvider deviceProvider)
        {
            this.deviceProvider = deviceProvider;
            currentSearches = Hashtable.Synchronized(new Hashtable());
        }

        #region ManagerThread Handling (starting, running, stopping)

        internal void Start()
        {
            Logger.LogInformation(@"************************************** SmartSearchManager started **************************************");
            isRunning = true;
            // Created disarmed, with infinite due time and period; StartSearch arms it.
            cleanupTimer = new System.Threading.Timer(CleanupTimerCallback, null, System.Threading.Timeout.Infinite, System.Threading.Timeout.Infinite);
        }

        internal void Stop()
        {
            // The timer is disposed first so no new cleanup runs are scheduled. Clearing isRunning
            // below makes any callback that still fires return without work.
            cleanupTimer?.Dispose();
            cleanupTimer = null;

            int count;
            lock (currentSearches.SyncRoot)
            {
                isRunning = false;
                count = currentSearches.Count;
                // Dispose objects stored in hash table
                foreach (ISearchHandler sh in currentSearches.Values)
                {
                    sh.Dispose();
                }
                currentSearches.Clear();
            }
            Logger.LogInformation(@"SmartSearchManager stopped ({SearchCound} searches cancelled)", count);
        }
        #endregion

        #region ISmartSearchProvider Members

        public Guid StartSearch(SmartSearchParams smartSearchParams)
        {
            if (smartSearchParams == null)
            {
                throw new ArgumentNullException(@"smartSearchParams");
            }

            // A null result mask size skips this check. A null search mask, or one with a null
            // Size, also skips the search-mask check below.
            if (smartSearchParams.resultMotionMaskSize != null && !IsValidMaskSize(smartSearchParams.resultMotionMaskSize))
            {
                throw new SmartSearchException(@"Invalid result motion mask size");
            }

            ImageMask searchMask = smartSearchParams.searchMask;
            // The query factory reads index y * Width + x, so the string needs at least Width *
            // Height characters; a 64 by 64 mask needs 4096.
            if (searchMask != null && searchMask.Size != null &&
                (!IsValidMaskSize(searchMask.Size) || searchMask.Mask == null || searchMask.Mask.Length < searchMask.Size.Width * searchMask.Size.Height))
            {
                throw new SmartSearchException(@"Invalid search mask");
            }

            Device device = deviceProvider.GetStartedDevice(smartSearchParams.deviceId);
            if (device == null)
            {
                throw new SmartSearchException(@"Unknown device");
            }
            if (!device.IsCamera)
            {
                throw new SmartSearchException(@"Requested device is not camera device");
            }

            if (device.EdgeStoragePlayback)
            {
                throw new SmartSearchException("Search not possible when remote playback is selected");
            }

            // The handler's thread starts here, but it searches only once StartSearch below
            // signals it.
            ISearchHandler searchHandler = new SmartSearchHandler(Guid.NewGuid(), smartSearchParams, device, Logger);
            lock (cleanupTimer)
            {
                currentSearches.Add(searchHandler.SearchHandleId, searchHandler);
                // Fires a cleanup pass immediately and then every 60 s; each new search rearms the
                // timer in case the last cleanup disarmed it.
                cleanupTimer.Change(0, 60 * 1000);
            }

            Logger.LogInformation(@"{SearchHandleId} SmartSearchStart device={DeviceId}, {SearchBeginTime} to {SearchEndTime}, skipToNoMotion={SkipToNoMotion}, searchCount={SearchCount}",
                searchHandler.SearchHandleId, smartSearchParams.deviceId, LogTimeStr(smartSearchParams.searchBeginTime), LogTimeStr(smartSearchParams.searchEndTime), smartSearchParams.ignoreInitialMotion,currentSearches.Count);

            searchHandler.StartSearch(smartSearchParams.ignoreInitialMotion);

            return searchHandler.SearchHandleId;
        }

        private static string LogTimeStr(DateTime time)
        {
            return string.Format(CultureInfo.InvariantCulture, @"{0:yyyy/MM/dd HH:mm:ss.fff}", time);
        }

        /// <summary>
        /// Negative sizes are rejected and zero is allowed. The product is computed as a long, so
        /// 50,000 by 50,000 (2.5 billion) is rejected instead of overflowing int.
        /// </summary>
        private static bool IsValidMaskSize(Size size)
        {
            return size.Width >= 0 && size.Height >= 0 && (long)size.Width * size.Height <= int.MaxValue;
        }

        /// <summary>
        /// Needs no table lock because the synchronized indexer is enough for a single lookup. The
        /// handler's GetStatus also refreshes its keep-alive time. Only finished states are logged,
        /// so routine polling does not flood the log.
        /// </summary>
        public SmartSearchStatus GetStatus(Guid smartSearchId)
        {
            ISearchHandler searchHandler = currentSearches[smartSearchId] as ISearchHandler;
            if (searchHandler == null)
            {
                throw new SmartSearchException(@"No search in progress with id: " + smartSearchId.ToString());
            }
            SmartSearchStatus status = searchHandler.GetStatus();

            if (status.Status != SmartSearchStatusType.SearchInProgress)
            {
                Logger.LogInformation(@"{SearchId} SmartSearchStatus {CurrentSearchTime}, {Status}", smartSearchId, LogTimeStr(status.CurrentSearchTime), status.Status);
            }

            return status;
        }

        /// <summary>
        /// When the search is not continued, the handler is removed under the lock first, so
        /// neither cleanup nor another caller can reach it. It is disposed after the result is
        /// read, including when reading throws because no result is ready. When continued, the
        /// handler stays registered and is restarted with initial-motion skipping, so the next
        /// search does not report the motion just returned.
        /// </summary>
        public SmartSearchResult GetResult(Guid smartSearchId, bool continueSearch)
        {
            ISearchHandler searchHandler = null;
            lock (currentSearches.SyncRoot)
            {
                searchHandler = currentSearches[smartSearchId] as ISearchHandler;
                if (searchHandler == null)
                {
                    throw new SmartSearchException(@"No search in progress with id: " + smartSearchId.ToString());
                }
                if (!continueSearch)
                {
                    currentSearches.Remove(smartSearchId);
                }
            }
            SmartSearchResult result;
            try
            {
                result = searchHandler.GetResult();
            }
            catch (SmartSearchException)
            {
                if (!continueSearch)
                {
                    searchHandler.Dispose();
                }
                throw;
            }

#pragma warning disable 612
            Logger.LogInformation(
                @"{SearchId} SmartSearchResult {ImageTime}, Areas={Areas}, continueSearch={ContinueSearch}", smartSearchId, 
                LogTimeStr(result.ImageTime), result.MotionAreas.Areas.Count, continueSearch);
#pragma warning restore 612

            if (continueSearch)
            {
                searchHandler.StartSearch(true);
            }
            else
            {
                searchHandler.Dispose();
            }
            
            return result;
        }
        /// <summary>
        /// Unknown ids are ignored. Removal and Dispose happen under SyncRoot, so the lock can be
        /// held for up to the handler's 250 ms join.
        /// </summary>
        public void CancelSearch(Guid smartSearchId)
        {
            Logger.LogInformation(@"{SearchId} SmartSearchCancel", smartSearchId);
            lock (currentSearches.SyncRoot)
            {
                ISearchHandler searchHandler = currentSearches[smartSearchId] as ISearchHandler;
                if (searchHandler != null)
                {
                    currentSearches.Remove(smartSearchId);
                    searchHandler.Dispose();
                }
            }
        }

        #endregion
        #region Timer Callback (keep-alive & remove)

        /// <summary>
        /// Works on a clone of the table so searches can be cancelled while iterating. Example: at
        /// 12:05 the cutoff is 12:03, so a search last polled at 12:02:59 is cancelled. The timer
        /// is disarmed under the same lock StartSearch uses to register and rearm, so a search
        /// added between the count check and the disarm cannot be left without cleanup.
        /// </summary>
        private void CleanupTimerCallback(object dummy)
        {
            try
            {
                if (!isRunning)
                {
                    return;
                }
                Hashtable tempList = (Hashtable)currentSearches.Clone();
                if (tempList.Count > 0)
                {
                    DateTime expirationTime = DateTime.UtcNow - new TimeSpan(0, EXPERATIONTIMEMINUTES, 0);
                    foreach (ISearchHandler sh in tempList.Values)
                    {
                        if (sh.LastRequestTime < expirationTime)
                        {
                            Logger.LogInformation(@"{SearchId} SmartSearch expired", sh.SearchHandleId);
                            CancelSearch(sh.SearchHandleId);
                        }
                    }
                }
                lock (cleanupTimer)
                {
                    if (currentSearches.Count == 0)
                    {
                        cleanupTimer.Change(System.Threading.Timeout.Infinite, System.Threading.Timeout.Infinite);
                    }
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)
            {
                Logger.LogError(@"CleanupTimerCallback error, ex: {Exception}", e);
            }
        }
        #endregion
    }
}
