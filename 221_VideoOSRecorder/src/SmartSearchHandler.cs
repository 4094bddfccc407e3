/*
 * Runs one motion search over a camera's recorded motion data on its own background thread.
 * StartSearch resets the state and signals an auto-reset event. The thread then steps through
 * stored motion samples from the current search time toward the end time in fixed intervals,
 * asking the query factory whether each sample has motion. On a hit it builds a result with the
 * motion areas at that time. The status, current search time and result are shared between the
 * thread and callers under a lock on the handler. Every public call refreshes the last-request
 * time, which the manager uses to expire idle searches. Dispose sets a flag and wakes the thread,
 * which disposes the storage reader and query factory on its way out.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using Microsoft.Extensions.Logging;
using NmMediaProcessing;
using VideoOS.Common.Integration;
using VideoOS.Common.Media;
using VideoOS.Platform.Primitives;
using VideoOS.Recorder.ObjectModel;
using VideoOS.Recorder.WebServer;

namespace VideoOS.Recorder
{
    internal sealed class SmartSearchHandler : ISearchHandler
    {
        private Guid searchHandleId;
        private IMediaDbMotionUtil motionStorageReader;
        private ILogger log;
        private bool isDisposed;

        private DateTime searchBeginTime;
        private DateTime searchEndTime;
        private bool forwardSearch;
        private TimeSpan searchInterval;
        private bool ignoreInitialMotion;
        private Size resultMotionMaskSize;

        private SmartSearchResult searchResult;
        private IMotionQueryFactory motionQueryFactory;

        private Thread searchThread;
        private AutoResetEvent runSearch;
        private SmartSearchStatusType searchStatus;
        private DateTime currentSearchTime;
        private DateTime lastRequestTime;

        /// <summary>
        /// Reads from the device's master track; Single throws unless exactly one master track
        /// exists. The search thread is started but stays idle until StartSearch signals it.
        /// </summary>
        public SmartSearchHandler(Guid searchHandleId, SmartSearchParams smartSearchParams, Device device, ILogger log) :
            this(searchHandleId, smartSearchParams,
                new MediaDbMotionUtil(Recorder.Instance.MediaDbManager.MediaDb, Recorder.Instance.MediaDbManager, device.Id, device.Tracks.Single(t=>t.Kind == TrackType.Master), log),
                new MotionQueryFactory(Common.Media.MediaProcessingFactory.Instance, device.PrivacyMaskHandler.CreateSearch(), smartSearchParams),
                log,
                true)
        {
        }

        /// <summary>
        /// Lets the storage reader and query factory be supplied and the thread left out, so
        /// DoSearch can be driven directly.
        /// </summary>
        internal SmartSearchHandler(Guid searchHandleId, SmartSearchParams smartSearchParams, IMediaDbMotionUtil motionStorageReader,
            IMotionQueryFactory motionQueryFactory, ILogger log,  bool runSearchThread)
        {
            this.searchHandleId = searchHandleId;
            this.motionStorageReader = motionStorageReader;
            this.motionQueryFactory = motionQueryFactory;
            this.log = log;

            searchBeginTime = smartSearchParams.searchBeginTime;
            searchEndTime = smartSearchParams.searchEndTime;
            // The order of begin and end sets the direction; equal times give a backward search.
            forwardSearch = searchBeginTime < searchEndTime;

            // The interval is at least 1000 µs, and microseconds times 10 gives TimeSpan ticks of
            // 100 ns. For example, 500 µs is raised to 1000 µs, which is 10,000 ticks or 1 ms;
            // 2,000,000 µs becomes 20,000,000 ticks or 2 s.
            long ms = smartSearchParams.searchInterval.MicroSeconds > 1000 ? smartSearchParams.searchInterval.MicroSeconds : 1000;
            searchInterval = new TimeSpan(ms * 10);

            ignoreInitialMotion = smartSearchParams.ignoreInitialMotion;
            resultMotionMaskSize = smartSearchParams.resultMotionMaskSize;

            runSearch = new AutoResetEvent(false);
            // The current search time starts at the begin time and is never reset, so a continued
            // search resumes from the last hit instead of the begin time.
            currentSearchTime = searchBeginTime;

            searchStatus = SmartSearchStatusType.SearchInProgress;
            lastRequestTime = DateTime.UtcNow;
            isDisposed = false;

            if (runSearchThread)
            {
                // As a background thread it does not keep the process alive, and below-normal
                // priority keeps searches behind recording work.
                searchThread = new Thread(searchThreadEntryPoint) {Name = @"SmartSearch, SearchID = " + searchHandleId.ToString(), Priority = ThreadPriority.BelowNormal, IsBackground = true};
                searchThread.Start();
            }
        }

        /// <summary>
        /// The search loops check isDisposed, and the Set wakes a thread waiting for work. Join
        /// waits at most 250 ms, so the thread may still be running when this returns. Component
        /// cleanup happens in the thread's finally block, not here.
        /// </summary>
        public void Dispose()
        {
            lock (this)
            {
                isDisposed = true;
                runSearch.Set();
                if (searchThread != null)
                {
                    searchThread.Join(250);
                    searchThread = null;
                }
            }
        }

        /// <summary>
        /// Called by the search thread on exit; without a thread, nothing here calls it.
        /// </summary>
        internal void DisposeThreadComponents()
        {
            motionStorageReader?.Dispose();
            motionStorageReader = null;
            motionQueryFactory?.Dispose();
            motionQueryFactory = null;
        }

        #region ISearchHandler Members

        public DateTime LastRequestTime
        {
            get { return lastRequestTime; }
        }

        public Guid SearchHandleId
        {
            get { return searchHandleId; }
        }

        /// <summary>
        /// Replaces the ignore-initial-motion setting and clears any previous result under the
        /// lock, then signals outside it. Several signals before the thread waits collapse into one
        /// search run.
        /// </summary>
        public void StartSearch(bool ignoreFirstMotion)
        {
            lock (this)
            {
                searchStatus = SmartSearchStatusType.SearchInProgress;
                ignoreInitialMotion = ignoreFirstMotion;
                searchResult = null;
                lastRequestTime = DateTime.UtcNow;
            }
            runSearch.Set();
        }

        public SmartSearchStatus GetStatus()
        {
            lock (this)
            {
                lastRequestTime = DateTime.UtcNow;
                return new SmartSearchStatus(currentSearchTime, searchStatus);
            }
        }

        /// <summary>
        /// Throws unless a result is ready; reading the result does not clear it, so repeated calls
        /// return the same result.
        /// </summary>
        public SmartSearchResult GetResult()
        {
            lock (this)
            {
                if (searchStatus != SmartSearchStatusType.SearchResultReady)
                {
                    throw new SmartSearchException("Only allowed to request search result, when search status == 'search result ready'");
                }
                lastRequestTime = DateTime.UtcNow;
                return searchResult;
            }
        }

        #endregion

        #region Search thread implementation

        /// <summary>
        /// Each signal triggers one search run until Dispose. The finally block disposes the
        /// components even if an OutOfMemoryException escapes DoSearch, which is the only exception
        /// that does.
        /// </summary>
        private void searchThreadEntryPoint()
        {
            try
            {
                while (!isDisposed)
                {
                    runSearch.WaitOne();
                    if (isDisposed)
                    {
                        return;
                    }
                    DoSearch();
                }
            }
            finally
            {
                DisposeThreadComponents();
            }
        }

        internal void DoSearch()
        {
            try
            {
                RequestMediaSearchCriteria searchCriteria = forwardSearch ? RequestMediaSearchCriteria.DataBeforeSequenceGeTime : RequestMediaSearchCriteria.DataAfterSequenceGeTime;

                InternalSearchState searchState = DoSearchFirstHitFromBothDirections(searchCriteria);
                if (searchState == InternalSearchState.ResultFound)
                {
                    // A backward hit can land anywhere inside a stretch of motion, so the search
                    // walks further back to the earliest motion sample of that stretch.
                    if (!forwardSearch)
                    {
                        DoSearchFirstHitInSequence();
                    }
                }

                SmartSearchResult result = null;
                if (searchState == InternalSearchState.ResultFound)
                {
                    DateTime time;
                    lock (this)
                    {
                        time = currentSearchTime;
                    }
                    result = CreateResult(time);
                }
                lock (this)
                {
                    // The status starts as an error; it becomes a success state only for a found
                    // result or the end time being reached. A loop that stopped because of
                    // disposal therefore ends as UnspecifiedError.
                    searchStatus = SmartSearchStatusType.UnspecifiedError;
                    if (searchState == InternalSearchState.ResultFound)
                    {
                        searchResult = result;
                        searchStatus = SmartSearchStatusType.SearchResultReady;
                    }
                    else if (searchState == InternalSearchState.EndTimeReached)
                    {
                        searchStatus = SmartSearchStatusType.SearchEndTimeReached;
                    }
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)
            {
                lock (this)
                {
                    searchStatus = SmartSearchStatusType.UnspecifiedError;
                }
                log.LogError(@"{SearchHandleId} Search thread error, ex: {Exception}", searchHandleId, e);
            }
        }

        private enum InternalSearchState
        {
            InProgress,
            ResultFound,
            EndTimeReached
        }

        /// <summary>
        /// Moves the reader to the requested time, accepts the sample only if it lies within the
        /// end bound (at or before the end going forward, at or after it going backward), publishes
        /// the sample time as progress and tests it for motion. The next request steps from the
        /// sample's actual time, not the requested one. Example: going forward with a 1 s interval,
        /// a request for 10:00:00 that finds data at 10:00:00.4 leads to a next request for
        /// 10:00:01.4.
        /// </summary>
        private InternalSearchState DoSearchFirstHitFromBothDirections(RequestMediaSearchCriteria searchCriteria)
        {
            DateTime time;
            lock (this)
            {
                time = currentSearchTime;
            }

            DateTime searchStartTime = time;

            // When set, motion at the start point, and later motion still inside the recording
            // sequence containing the start, is ignored. The first sample without motion ends the
            // skipping, so a continued search does not return the same motion again.
            bool skipFirstMotion = ignoreInitialMotion;

            InternalSearchState searchState = InternalSearchState.InProgress;
            while (searchState == InternalSearchState.InProgress && !isDisposed)
            {

                bool hasData = motionStorageReader.DataMoveTo(time, searchCriteria);
                if (hasData && (!forwardSearch && motionStorageReader.CurrentTime >= searchEndTime || forwardSearch && motionStorageReader.CurrentTime <= searchEndTime))
                {
                    time = motionStorageReader.CurrentTime;
                    lock (this)
                    {
                        currentSearchTime = time;
                    }
                    var motionQuery = motionQueryFactory.FindHasMotionQueryForTime(time);
                    bool hasMotion = false;
                    try
                    {
                        hasMotion = motionQuery.HasMotion(motionStorageReader.CurrentData);
                    }
                    catch (Error err)
                    {
                        log.LogError("Invalid motion data: {InvalidMotionDataTime} {ExceptionMessage}", LogTimeStr(time), err.Message);
                    }
                    log.LogDebug("Motion: {MotionTime} {Exception}", LogTimeStr(time), hasMotion);

                    if (hasMotion)
                    {
                        if (skipFirstMotion && time == searchStartTime)
                        {
                            // Just skip this motion
                        }
                        else if (skipFirstMotion && time != searchStartTime && motionStorageReader.TimeWithinCurrentRecordingSequence(searchStartTime))
                        {
                            // Same recording sequence as the search start, so it counts as the initial motion and is skipped
                        }
                        else
                        {
                            searchState = InternalSearchState.ResultFound;
                            skipFirstMotion = false; // Skip first motion has been handled
                        }
                    }
                    else
                    {
                        skipFirstMotion = false; // Skip first motion has been handled
                    }
                }
                else
                {
                    // Having no data, or data past the end bound, ends the search without a
                    // result.
                    searchState = InternalSearchState.EndTimeReached;
                }

                if (searchState == InternalSearchState.InProgress)
                {
                    if (forwardSearch)
                    {
                        time += searchInterval;
                        if (time > searchEndTime)
                        {
                            searchState = InternalSearchState.EndTimeReached;
                        }
                    }
                    else
                    {
                        time -= searchInterval;
                        if (time < searchEndTime)
                        {
                            searchState = InternalSearchState.EndTimeReached;
                        }
                    }
                }
            }
            return searchState;
        }
        /// <summary>
        /// Starting at the hit, steps back one interval at a time while each earlier sample still
        /// has motion and lies in the same recording sequence as the hit, recording each such
        /// sample as the new current search time. The walk stops at the end bound, on missing data,
        /// on a sample before the end time, on a sample without motion, or on a different sequence.
        /// </summary>
        private void DoSearchFirstHitInSequence()
        {
            DateTime time;
            lock (this)
            {
                time = currentSearchTime;
            }

            DateTime searchStartTime = time;

            bool hasMotion = true;
            bool searchReady = false;
            while (hasMotion && !searchReady && !isDisposed)
            {
                // This method only runs for backward searches, where the end time is the earlier
                // bound.
                searchReady = time < searchEndTime;
                if (!searchReady)
                {
                    bool hasData = motionStorageReader.DataMoveTo(time, RequestMediaSearchCriteria.DataAfterSequenceGeTime);
                    if (!hasData || motionStorageReader.CurrentTime < searchEndTime)
                    {
                        searchReady = true;
                    }
                    else
                    {
                        // Unlike the main loop, the privacy mask is looked up at the requested
                        // time rather than the sample's time.
                        var motionQuery = motionQueryFactory.FindHasMotionQueryForTime(time);
                        // Reset before the query so that invalid motion data ends the walk.
                        hasMotion = false;
                        try
                        {
                            hasMotion = motionQuery.HasMotion(motionStorageReader.CurrentData);
                        }
                        catch (Error err)
                        {
                            log.LogError("Invalid motion data: {InvalidMotionDataTime} {ExceptionMessage}", LogTimeStr(time), err.Message);
                        }
                        log.LogDebug("First Motion: {MotionTime} {HasMotion}", LogTimeStr(motionStorageReader.CurrentTime), hasMotion);

                        if (hasMotion)
                        {
                            if (motionStorageReader.TimeWithinCurrentRecordingSequence(searchStartTime))
                            {
                                time = motionStorageReader.CurrentTime;
                                lock (this)
                                {
                                    currentSearchTime = time;
                                }
                                time -= searchInterval;
                            }
                            else
                            {
                                searchReady = true;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Invariant culture and millisecond precision keep log lines independent of the server
        /// locale.
        /// </summary>
        private static string LogTimeStr(DateTime time)
        {
            return string.Format(CultureInfo.InvariantCulture, @"{0:yyyy/MM/dd HH:mm:ss.fff}", time);
        }

        // This method assumes a valid time for image/motion data stored in the database, it will find parts of the same time.
        private SmartSearchResult CreateResult(DateTime time)
        {
            // Stays empty if the reader cannot be positioned, so the result then carries no areas.
            MotionArea[] areas = new MotionArea[0];
            bool hasData = true;
            // After a search the reader usually still sits on the hit sample, so it is
            // repositioned only if it has moved.
            if (time != motionStorageReader.CurrentTime)
            {
                hasData = motionStorageReader.DataMoveTo(time, RequestMediaSearchCriteria.DataBeforeSequenceGeTime);
            }

            if (hasData)
            {
                var motionQuery = motionQueryFactory.FindMotionAreaQueryForTime(motionStorageReader.CurrentTime);
                areas = motionQuery.GetMotionAreasConverted(motionStorageReader.CurrentData);
            }

            var motionAreas = new MotionAreas(new Size(64,64), areas);
            // The motion mask is all '0' characters, Width * Height of them; for example, 8 by 6
            // gives 48 characters.
            string mm = new string('0', resultMotionMaskSize.Width * resultMotionMaskSize.Height);
            return new SmartSearchResult(time, new ImageMask(mm, resultMotionMaskSize.Width, resultMotionMaskSize.Height), motionAreas);
        }
        #endregion
    }
}
