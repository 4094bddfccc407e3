using System;
using System.Collections.Generic;
using System.Threading;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;

namespace VideoOS.UI.Common.Data.SequenceRetriever
{
    /// <summary>
    /// The sequence retriever. Its cursors, thumbnail fetcher and loaders write their diagnostics
    /// to <see cref="Logger"/>.
    /// It numbers the sequences of several end points (cameras) in time order around a base time
    /// (index 0 is the first sequence at or after it, earlier ones get negative indexes), walks its
    /// master cursor over the indexes that the browser shows and reports each one with its
    /// thumbnail. The work runs on the thread pool, one step at a time; the events are raised on the
    /// synchronization context of the thread that created the retriever (the UI thread).
    /// </summary>
    public class SequenceRetriever : ISequenceRetriever
    {
        /// <summary>
        /// The logger of the sequence retrieval; it discards everything until the application sets
        /// one.
        /// </summary>
        public static ILogger Logger { get; set; } = NullLogger.Instance;

        private readonly ISequenceLoader _sequenceLoader;
        private readonly MasterCursor _masterCursor;
        private readonly ThumbFetcher _thumbFetcher;
        private readonly SynchronizationContext _synchronizationContext;
        private readonly int _prefetchPercentage;
        private readonly object _stateLock = new object();
        private readonly object _cursorLock = new object();
        private JobState _jobState;
        private bool _isThumbFetchingEnabled = true;
        private volatile bool _isClosed;
        private Guid _cursorJobId;
        private bool _cursorHasSequences;

        /// <summary>
        /// The loader gives the sequences of one end point, the thumb loader their images.
        /// "SequenceRetriever.PrefetchProcentage" (default 100) is how far beyond the visible
        /// indexes, in percent of their count, results are prepared on each side.
        /// </summary>
        public SequenceRetriever(Data.ISettings settings, ISequenceLoader sequenceLoader, IThumbLoader thumbLoader)
        {
            _sequenceLoader = sequenceLoader;
            _prefetchPercentage = Math.Max(0, settings.GetInt("SequenceRetriever.PrefetchProcentage", 100));
            _masterCursor = new MasterCursor(sequenceLoader, new SequenceRetrieverSettings());
            _masterCursor.CameraStateEvent += MasterCursor_CameraStateEvent;
            _thumbFetcher = new ThumbFetcher(thumbLoader);
            _thumbFetcher.ThumbsLoadedEvent += ThumbFetcher_ThumbsLoadedEvent;
            _synchronizationContext = SynchronizationContext.Current;
        }

        public event EventHandler<ResultsReadyEventArgs> ResultsReadyEvent;

        public event EventHandler<CursorStateEventArgs> CursorStateEvent;

        public event EventHandler<EndPointStateEventArgs> CameraStateEvent;

        public ISequenceLoader SequenceLoader
        {
            get { return _sequenceLoader; }
        }

        public bool IsThumbFetchingEnabled
        {
            get { lock (_stateLock) return _isThumbFetchingEnabled; }
            set { lock (_stateLock) _isThumbFetchingEnabled = value; }
        }

        /// <summary>
        /// Starts a new job: the end points with their filters, the base time and the first visible
        /// indexes. Results of an earlier job that still arrive are dropped.
        /// </summary>
        protected void Initialize(DateTime baseTime, Dictionary<Guid, ISequenceLoaderFilter> endPoints, int startIndex, int endIndex, CursorParameters cursorParameters)
        {
            var jobState = new JobState(baseTime, endPoints, startIndex, endIndex, cursorParameters);
            lock (_stateLock)
            {
                _jobState = jobState;
            }
            Logger.LogDebug("SequenceRetriever: new job {0}, {1} end points, indexes {2}..{3}", jobState.JobId, endPoints.Count, startIndex, endIndex);
            ThreadPool.QueueUserWorkItem(state => RunJob(jobState));
        }

        public void SetVisibleIndexes(int startIndex, int endIndex)
        {
            JobState jobState;
            lock (_stateLock)
            {
                if (_jobState == null || _isClosed)
                    return;
                _jobState = jobState = _jobState.CloneWithNewIndexes(startIndex, endIndex, true);
            }
            ThreadPool.QueueUserWorkItem(state => RunJob(jobState));
        }

        public void Close()
        {
            _isClosed = true;
            lock (_stateLock)
            {
                _jobState = null;
            }
            _thumbFetcher.ThumbsLoadedEvent -= ThumbFetcher_ThumbsLoadedEvent;
            _masterCursor.CameraStateEvent -= MasterCursor_CameraStateEvent;
            _thumbFetcher.Close();
            ThreadPool.QueueUserWorkItem(state =>
            {
                // After a running step has finished with the cursor.
                lock (_cursorLock)
                {
                    _masterCursor.Close();
                }
            });
        }

        private bool IsCurrent(JobState jobState)
        {
            lock (_stateLock)
            {
                return !_isClosed && _jobState != null && _jobState.CheckJobAndSubJob(jobState.JobId, jobState.SubJobId);
            }
        }

        /// <summary>
        /// Walks the master cursor to the job's indexes (widened by the prefetch) and reports the
        /// sequences found there; a newer request stops it between two steps.
        /// </summary>
        private void RunJob(JobState jobState)
        {
            try
            {
                lock (_cursorLock)
                {
                    if (!IsCurrent(jobState))
                        return;

                    int prefetch = Math.Max(0, jobState.IndexCount) * _prefetchPercentage / 100;
                    int fromIndex = jobState.StartIndex - prefetch;
                    int toIndex = jobState.EndIndex + prefetch;
                    var fetchState = jobState.CloneWithNewIndexes(fromIndex, toIndex, false);
                    _thumbFetcher.SetJobState(fetchState);

                    // The first step of a job (whichever of its requests runs first) sets the cursor up.
                    if (_cursorJobId != jobState.JobId)
                    {
                        _cursorJobId = jobState.JobId;
                        _cursorHasSequences = _masterCursor.Initialize(fetchState);
                        if (!_cursorHasSequences)
                        {
                            RaiseCursorState(new CursorStateEventArgs(jobState.JobId, CursorStateEventArgs.StateEnum.AllCursorsNoSequences, 0));
                            return;
                        }
                    }
                    else if (!_cursorHasSequences)
                    {
                        return;
                    }
                    else
                    {
                        _masterCursor.SetJobState(fetchState);
                    }

                    // Back to the first wanted index; running out of sequences there is the minimum.
                    while (_masterCursor.Index > fromIndex)
                    {
                        if (!IsCurrent(jobState))
                            return;
                        if (!_masterCursor.MovePrev())
                        {
                            RaiseCursorState(new CursorStateEventArgs(jobState.JobId, CursorStateEventArgs.StateEnum.MinimumIndexFound, _masterCursor.Index));
                            break;
                        }
                    }

                    while (true)
                    {
                        if (!IsCurrent(jobState))
                            return;
                        ISequenceEntry[] entries = _masterCursor.GetSequencesAtCurrentTime();
                        int index = _masterCursor.Index;
                        if (index + entries.Length - 1 >= fromIndex && index <= toIndex && entries.Length > 0)
                        {
                            ReportEntries(fetchState, index, entries, _masterCursor.CurrentTime);
                        }
                        if (index + entries.Length - 1 >= toIndex)
                            break;
                        if (!_masterCursor.MoveNext())
                        {
                            RaiseCursorState(new CursorStateEventArgs(jobState.JobId, CursorStateEventArgs.StateEnum.MaximumIndexFound, index + entries.Length - 1));
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A loader failure ends this step; the end points' own errors come as camera states.
                Logger.LogError(ex, "SequenceRetriever: job {0} stopped", jobState.JobId);
            }
        }

        /// <summary>
        /// The entries that start at one cursor time get consecutive indexes from <paramref name="index"/>.
        /// With thumb fetching off they are reported at once with empty thumbs.
        /// </summary>
        private void ReportEntries(JobState jobState, int index, ISequenceEntry[] entries, DateTime requestTime)
        {
            if (IsThumbFetchingEnabled)
            {
                _thumbFetcher.StartFetchThumb(new ThumbRequest(jobState.JobId, jobState.SubJobId, index, entries, requestTime, GetValidOffset(jobState, entries, requestTime)));
                return;
            }

            var results = new ResultsReadyEventArgs.Result[entries.Length];
            for (int i = 0; i < entries.Length; i++)
            {
                results[i] = new ResultsReadyEventArgs.Result(index + i, new ThumbData(entries[i].CameraId, requestTime), entries[i].Entry, GetInterval(jobState, entries[i], requestTime));
            }
            RaiseResultsReady(new ResultsReadyEventArgs(jobState.JobId, results));
        }

        /// <summary>
        /// How far an image may lie from the requested time: within its sequence for events, within
        /// the time slice for time intervals.
        /// </summary>
        private static TimeSpan GetValidOffset(JobState jobState, ISequenceEntry[] entries, DateTime requestTime)
        {
            if (jobState.CursorParameters.Movement == CursorParameters.CursorMovement.TimeInterval)
                return jobState.CursorParameters.TimeSpan;

            TimeSpan validOffset = TimeSpan.FromSeconds(1);
            foreach (var entry in entries)
            {
                TimeSpan before = requestTime - entry.TimeBegin;
                TimeSpan after = entry.TimeEnd - requestTime;
                TimeSpan longest = before > after ? before : after;
                if (longest > validOffset)
                    validOffset = longest;
            }
            return validOffset;
        }

        private static IInterval GetInterval(JobState jobState, ISequenceEntry entry, DateTime requestTime)
        {
            if (jobState.CursorParameters.Movement == CursorParameters.CursorMovement.TimeInterval)
                return new Interval(requestTime, requestTime, requestTime + jobState.CursorParameters.TimeSpan);
            return new Interval(entry.TimeBegin, entry.TimeTrigged, entry.TimeEnd);
        }

        private void ThumbFetcher_ThumbsLoadedEvent(object sender, ThumbsLoadedEventArgs e)
        {
            JobState jobState;
            lock (_stateLock)
            {
                jobState = _jobState;
            }
            if (jobState == null || _isClosed || !jobState.CheckJob(e.Request.JobId))
                return;

            // The thumbs come in the order the cameras' workers finished; each entry is matched by camera.
            var results = new List<ResultsReadyEventArgs.Result>();
            for (int i = 0; i < e.Request.SequenceEntries.Length; i++)
            {
                ISequenceEntry entry = e.Request.SequenceEntries[i];
                ThumbData thumb = Array.Find(e.Thumbs, t => t.CameraId == entry.CameraId) ?? new ThumbData(entry.CameraId, e.Request.RequestTime);
                results.Add(new ResultsReadyEventArgs.Result(e.Request.StartIndex + i, thumb, entry.Entry, GetInterval(jobState, entry, e.Request.RequestTime)));
            }
            RaiseResultsReady(new ResultsReadyEventArgs(e.Request.JobId, results.ToArray()));
        }

        private void MasterCursor_CameraStateEvent(object sender, EndPointStateEventArgs e)
        {
            Raise(() => CameraStateEvent?.Invoke(this, e));
        }

        private void RaiseResultsReady(ResultsReadyEventArgs e)
        {
            Raise(() =>
            {
                if (IsCurrentJob(e.JobId))
                    ResultsReadyEvent?.Invoke(this, e);
            });
        }

        private void RaiseCursorState(CursorStateEventArgs e)
        {
            Raise(() =>
            {
                if (IsCurrentJob(e.JobId))
                    CursorStateEvent?.Invoke(this, e);
            });
        }

        private bool IsCurrentJob(Guid jobId)
        {
            lock (_stateLock)
            {
                return !_isClosed && _jobState != null && _jobState.CheckJob(jobId);
            }
        }

        private void Raise(Action raise)
        {
            if (_synchronizationContext != null)
                _synchronizationContext.Post(state => raise(), null);
            else
                raise();
        }
    }
}
