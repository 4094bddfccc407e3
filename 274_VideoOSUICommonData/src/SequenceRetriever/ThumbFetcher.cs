/*
 * Loads thumbnails for sequence requests on background threads, with one queue and at most one
 * thread-pool worker per camera. SetJobState must come first: it records the current job, and when
 * the job changes it stops every camera queue and resets the loader and cache. StartFetchThumb
 * drops requests outside the current job and index window, then queues one item per sequence entry
 * on that entry's camera. Each worker revalidates items, serves thumbs from cache or loader,
 * collects results on the shared request state and raises ThumbsLoadedEvent, on its own thread,
 * once every entry of a request is processed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Microsoft.Extensions.Logging;

namespace VideoOS.UI.Common.Data.SequenceRetriever
{
    public class ThumbFetcher : IThumbFetcher
    {
        #region Private fields
        private IThumbCache _cache;
        private IThumbLoader _loader;
        private JobState _jobState;
        /// <summary>
        /// Per-camera queues, guarded by locking the dictionary itself; entries leave only through
        /// Reset and Close, which also flag them to stop.
        /// </summary>
        private Dictionary<Guid, CameraJobs> _cameras = new Dictionary<Guid, CameraJobs>();
        #endregion // Private fields

        public ThumbFetcher(IThumbLoader thumbLoader, ThumbFetcherSettings thumbFetcherSettings = null)
        {
            _loader = thumbLoader;
            thumbFetcherSettings = thumbFetcherSettings ?? new ThumbFetcherSettings();
            _cache = new ThumbCache(thumbFetcherSettings.ThumbCacheMaxItems);
        }

        public event EventHandler<ThumbsLoadedEventArgs> ThumbsLoadedEvent;
        /// <summary>
        /// Called on the job worker thread that completed the request, not on the thread that
        /// started the fetch.
        /// </summary>
        protected virtual void FireThumbsLoadedEvent(ThumbsLoadedEventArgs e)
        {
            EventHandler<ThumbsLoadedEventArgs> handler = ThumbsLoadedEvent;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Flags each camera's worker to stop and forgets the queues, then resets the loader and
        /// cache, so the previous job's items are not queued further and its thumbs are not served
        /// from cache.
        /// </summary>
        private void Reset()
        {
            lock (_cameras)
            {
                foreach (var entry in _cameras)
                {
                    entry.Value.Close();
                }
                _cameras.Clear();
            }
            _loader.Reset();
            _cache.Reset();
        }

        /// <summary>
        /// Flushes when there is no current job or CheckJob rejects the new JobId; otherwise only
        /// the state used by later validation is replaced.
        /// </summary>
        public void SetJobState(JobState jobState)
        {
            if (_jobState == null || !_jobState.CheckJob(jobState.JobId))
            {
                // new session, must flush!
                Reset();
            }

            _jobState = jobState;
        }

        /// <summary>
        /// Unlike Reset, also closes the loader and cache instead of resetting them.
        /// </summary>
        public void Close()
        {
            lock (_cameras)
            {
                foreach (var entry in _cameras)
                {
                    entry.Value.Close();
                }
                _cameras.Clear();
            }

            if (_loader != null)
                _loader.Close();
            if (_cache != null)
                _cache.Close();
        }

        public void StartFetchThumb(ThumbRequest thumbRequest)
        {
            // One state per request, shared by the items of every camera involved, collects all
            // their results.
            var jobState = new ThumbRequestJobState(thumbRequest);
            if (!ValidateRequest(jobState))
            {
                SequenceRetriever.Logger.LogDebug("ThumbFetcher: Early discard of request outside focus area, camera={0} startindex={1}", 
                    jobState.Request.JobId, 
                    jobState.Request.StartIndex);
                return;
            }

            lock (_cameras)
            {
                foreach (var seqEntry in thumbRequest.SequenceEntries)
                {
                    CameraJobs cameraJobs = null;
                    if (!_cameras.TryGetValue(seqEntry.CameraId, out cameraJobs))
                    {
                        cameraJobs = new CameraJobs(this, seqEntry.CameraId);
                        _cameras.Add(seqEntry.CameraId, cameraJobs);
                    }
                    // The job state passed here lets AddJob discard a queue left over from an
                    // older job or subjob.
                    cameraJobs.AddJob(new ThumbRequestJobItemState(jobState, seqEntry.CameraId), _jobState);
                } 
            }
        }


        /// <summary>
        /// A request passes when CheckJobAndSubJob accepts its ids and its index span reaches the
        /// current window: with a window of 50 to 80, start 40 with 5 entries ends at 45 and is
        /// rejected, start 48 with 5 entries ends at 53 and passes, and start 81 is past the end.
        /// </summary>
        private bool ValidateRequest(ThumbRequestJobState requestJobState)
        {
            var jobState = _jobState;
            if (!jobState.CheckJobAndSubJob(requestJobState.Request.JobId, requestJobState.Request.SubJobId))
                return false;
            if (requestJobState.Request.StartIndex + requestJobState.Request.SequenceEntries.Length < jobState.StartIndex ||
                requestJobState.Request.StartIndex > jobState.EndIndex)
                return false;
            return true;
        }

        /// <summary>
        /// Cache first, then the loader; only error-free loads are cached, so a failed camera is
        /// tried again on later requests.
        /// </summary>
        private ThumbData GetThumb(Guid cameraId, DateTime requestTime, TimeSpan validOffset)
        {
            var thumbData = _cache.GetThumb(cameraId, requestTime);
            if (thumbData == null)
            {
                thumbData = _loader.GetThumb(cameraId, requestTime);
                if (thumbData.ErrorFlag == ThumbData.ErrorFlagEnum.NoError)
                {
                    // put it in the cache
                    _cache.SetThumb(thumbData);
                }
                
            }
            if (thumbData.ErrorFlag == ThumbData.ErrorFlagEnum.NoError)
            {
                // Duration makes the test symmetric: with a 2 second offset, an image 3 seconds
                // before or after the request is marked NoData, while one 1 second away is kept.
                if ((thumbData.ImageTime - requestTime).Duration() >= validOffset)
                { // Image found but it was too far away from the requst time
                    SequenceRetriever.Logger.LogDebug(
                        "ThumbFetcher: Marking image as too far away, id={0} requestTime={1} imageTime={2}",
                        cameraId, requestTime.Ticks, thumbData.ImageTime.Ticks);
                    thumbData = thumbData.Clone(); // Ok, clone so we don't alter cached item
                    thumbData.ErrorFlag = ThumbData.ErrorFlagEnum.NoData;
                }
            }

            return thumbData;
        }
        
        #region Jobs

        /// <summary>
        /// Queue and worker flag for one camera; ThreadLock guards Jobs and the running flag
        /// together, which lets AddJob and the worker agree on whether a worker must be started.
        /// </summary>
        private class CameraJobs
        {
            private ThumbFetcher _parent;
            private volatile bool _isThreadRunning;
            public object ThreadLock = new object();
            private volatile bool _isTerminating;

            public CameraJobs(ThumbFetcher parent, Guid cameraId)
            {
                _parent = parent;
                CameraId = cameraId;
                Jobs = new List<ThumbRequestJobItemState>();
            }
            public Guid CameraId { get; private set; }
            public List<ThumbRequestJobItemState> Jobs { get; private set; }
            public bool IsThreadRunning
            {
                get { return _isThreadRunning; }
                set { _isThreadRunning = value; }
            }
            public bool IsTerminating
            {
                get { return _isTerminating; }
                private set { _isTerminating = value; }
            }


            /// <summary>
            /// Clears the queue when its last item belongs to a different job or subjob than the
            /// given state, then appends. The running flag is set inside the lock and the worker
            /// queued outside it, so concurrent AddJob calls start only one worker.
            /// </summary>
            public void AddJob(ThumbRequestJobItemState requestJobItemState, JobState jobState)
            {
                bool startThread = false;
                lock (ThreadLock)
                {
                    if (Jobs.Count > 0)
                    {
                        var lastRequestJobItemState = Jobs.Last();
                        if (!jobState.CheckJobAndSubJob(
                            lastRequestJobItemState.OwnerJobState.Request.JobId,
                            lastRequestJobItemState.OwnerJobState.Request.SubJobId))
                        { // new session, remove old requests
                            Jobs.Clear();
                        }
                    }
                    Jobs.Add(requestJobItemState);

                    if (!IsThreadRunning)
                    {
                        startThread = true;
                        IsThreadRunning = true;
                    }
                }
                if (startThread)
                {
                    SequenceRetriever.Logger.LogDebug("ThumbFetcher: Starting job item thread for camera={0}", CameraId);
                    ThreadPool.QueueUserWorkItem(_parent.JobItemThreadProc, this);
                }
            }

            /// <summary>
            /// Only sets the flag; the worker checks it before taking and before processing an
            /// item, so a fetch already under way still finishes.
            /// </summary>
            public void Close()
            {
                IsTerminating = true;
            }
        }

        /// <summary>
        /// Complete once the processed count equals the number of sequence entries in the request.
        /// </summary>
        public class ThumbRequestJobState
        {
            public ThumbRequest Request { get; private set; }
            public List<ThumbData> ProcessedItems { get; private set; }
            public bool IsComplete { get; private set; }
            public ThumbRequestJobState(ThumbRequest request)
            {
                Request = request;
                ProcessedItems = new List<ThumbData>();
                IsComplete = false;
            }

            public void AddProcessedItem(ThumbData thumbData)
            {
                // Locked because workers for different cameras add to the same list.
                lock (ProcessedItems)
                {
                    ProcessedItems.Add(thumbData);
                    if (Request.SequenceEntries.Length == ProcessedItems.Count)
                    {
                        IsComplete = true;
                    }
                }
            }
        }

        public class ThumbRequestJobItemState
        {
            public ThumbRequestJobState OwnerJobState { get; private set; }
            public Guid CameraId { get; private set; }
            public ThumbRequestJobItemState(ThumbRequestJobState jobState, Guid cameraId)
            {
                OwnerJobState = jobState;
                CameraId = cameraId;
            }
        }

        /// <summary>
        /// Worker loop for one camera: under ThreadLock it drops stale items from the head of the
        /// queue and takes the first valid one, and if none remains it clears the running flag in
        /// that same lock so a concurrent AddJob starts a new worker. The fetch runs outside the
        /// lock so new items can be queued meanwhile.
        /// </summary>
        public void JobItemThreadProc(object stateInfo)
        {
            var cameraJobs = stateInfo as CameraJobs;
            SequenceRetriever.Logger.LogDebug("ThumbFetcher: Job item thread started for camera={0}", cameraJobs.CameraId);
            // A pool thread keeps its name between work items, and a name can be set only once.
            if (Thread.CurrentThread.Name == null)
                Thread.CurrentThread.Name = "ThumbFetcherThread: JobItemThreadProc";

            try
            {
                while (!cameraJobs.IsTerminating)
                {
                    ThumbRequestJobItemState thumbRequestJobItemState = null;
                    lock (cameraJobs.ThreadLock)
                    {
                        while (cameraJobs.Jobs.Count > 0)
                        {
                            // Revalidation drops items whose request fell outside the window after
                            // they were queued, when SetJobState moved it.
                            if (ValidateRequest(cameraJobs.Jobs[0].OwnerJobState))
                                break;
                            cameraJobs.Jobs.RemoveAt(0);
                        }
                        if (cameraJobs.Jobs.Count > 0)
                        {
                            thumbRequestJobItemState = cameraJobs.Jobs[0];
                            cameraJobs.Jobs.RemoveAt(0);
                        }
                        else
                        {
                            cameraJobs.IsThreadRunning = false;
                            break;
                        }
                    }
                    // Checked again after leaving the lock so a Close during dequeue skips the
                    // fetch.
                    if (!cameraJobs.IsTerminating)
                    {
                        if (thumbRequestJobItemState != null)
                        {
                            SequenceRetriever.Logger.LogDebug("ThumbFetcher: Processing job item, camera={0} startindex={1}", thumbRequestJobItemState.CameraId, thumbRequestJobItemState.OwnerJobState.Request.StartIndex);
                            ThumbData thumbData = GetThumb(thumbRequestJobItemState.CameraId, thumbRequestJobItemState.OwnerJobState.Request.RequestTime, thumbRequestJobItemState.OwnerJobState.Request.ValidOffset);
                            thumbRequestJobItemState.OwnerJobState.AddProcessedItem(thumbData);
                            if (thumbRequestJobItemState.OwnerJobState.IsComplete)
                            {
                                FireThumbsLoadedEvent(new ThumbsLoadedEventArgs(thumbRequestJobItemState.OwnerJobState.Request, thumbRequestJobItemState.OwnerJobState.ProcessedItems.ToArray()));
                            }
                        }
                    }
                }
            }
            finally
            {
                // Also clears the flag when the loop ends through termination or an exception.
                lock (cameraJobs.ThreadLock)
                {
                    cameraJobs.IsThreadRunning = false;
                }
            }
            SequenceRetriever.Logger.LogDebug("ThumbFetcher: Stopping job item thread for camera={0}", cameraJobs.CameraId);
        }

        #endregion // Jobs

    }
}
