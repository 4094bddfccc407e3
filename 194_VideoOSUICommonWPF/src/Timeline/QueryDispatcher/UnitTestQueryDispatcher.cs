/*
 * Answers timeline queries from TestData SourceData one at a time and hands the results back on
 * the WPF dispatcher thread. GetSequences serialises queries through the _sourceDataAccessSync
 * gate: each query closes it and the data callback reopens it, so the next query waits for the
 * previous one's data. Callbacks only enqueue results. A 100 ms DispatcherTimer publishes them one
 * per tick, and only while the supplied wait handle is set, so tests control when
 * SequencesRetrieved fires. With NoDataRetrieval on, queries are only recorded in Queries.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Threading;
using VideoOS.UI.Common.WPF.Timeline.InterfaceData;
using VideoOS.UI.Common.WPF.Timeline.TestData;

namespace VideoOS.UI.Common.WPF.Timeline.QueryDispatcher
{
    /// <summary>
    /// Dispatches queries to test source data, for use from unit tests in place of a real query dispatcher.
    /// </summary>
    internal class UnitTestQueryDispatcher : ISourceQueryDispatcher, IDisposable
    {
        /// <summary>
        /// Results waiting to be published; data callbacks write to it and the timer tick reads
        /// from it.
        /// </summary>
        private readonly ConcurrentQueue<SourceQueryResult> _sequenceListQueue = new ConcurrentQueue<SourceQueryResult>();
        private readonly DispatcherTimer _eventTimer;
        private readonly ManualResetEventSlim _waitHandle;

        private readonly IList<SourceQuery> _queries = new List<SourceQuery>();
        /// <summary>
        /// Starts set, so the first query passes straight through.
        /// </summary>
        private readonly ManualResetEventSlim _sourceDataAccessSync = new ManualResetEventSlim(true);
        private long _activeQueryCount;

        public event EventHandler<SequencesEventArgs> SequencesRetrieved;

        /// <summary>
        /// Flag indicating that we only want to record the queries, not retrieving any data.
        /// </summary>
        public bool NoDataRetrieval { get; set; }

        public UnitTestQueryDispatcher(ManualResetEventSlim waitHandler)
        {
            _waitHandle = waitHandler;
            // A DispatcherTimer ticks on the dispatcher of the thread that created it, so this
            // object must be built on a thread with a running WPF dispatcher for results to be
            // published.
            _eventTimer = new DispatcherTimer {Interval = TimeSpan.FromMilliseconds(100)};
            _eventTimer.Tick += _eventTimer_Tick;
            _eventTimer.Start();
        }

        public IList<SourceQuery> Queries
        {
            get { return _queries; }
        }

        public long ActiveQueryCount
        {
            get { return Interlocked.Read(ref _activeQueryCount); }
        }

        private long IncrementActiveQueryCount()
        {
            return Interlocked.Increment(ref _activeQueryCount);
        }

        private long DecrementActiveQueryCount()
        {
            return Interlocked.Decrement(ref _activeQueryCount);
        }

        #region ISourceQueryDispatcher Members

        public event EventHandler QueryReceived;

        public void GetSequences(IEnumerable<SourceQuery> queries)
        {
            // Once Dispose has run, using the gate throws ObjectDisposedException, which ends the
            // loop quietly.
            try
            {
                // The lowest Priority values are served first here, since OrderBy sorts ascending.
                foreach (var query in queries.OrderBy(q => q.Priority))
                {
                    // Counted before any data is fetched; only the data callback decrements the
                    // count, so recorded-only queries stay counted.
                    IncrementActiveQueryCount();
                    Trace.WriteLine(string.Format("Query {0}", query));
                    // This implementation cannot handle multiple query calls simultaneously.
                    _sourceDataAccessSync.Wait();
                    // Closes the gate again, so the next query blocks until this one's callback
                    // calls Set.
                    _sourceDataAccessSync.Reset();

                    if (NoDataRetrieval)
                    {
                        _queries.Add(query);
                        // No callback will come in this branch, so the gate is reopened here.
                        _sourceDataAccessSync.Set();
                    }
                    else
                    {
                        var sourceData = SourceData.GetSourceData(query.Source);
                        // Both delay settings are cleared on the source data before each query.
                        sourceData.AverageDelay = TimeSpan.FromTicks(0);
                        sourceData.MaxDelayDeviation = TimeSpan.FromTicks(0);
                        sourceData.BeginGetSequences(query, (q, sequences) =>
                                                            {
                                                                // Keeps the sequences that begin before the current
                                                                // UTC time; one still running at that time is cloned
                                                                // with TimeSpan.MaxValue, so it reads as open-ended.
                                                                var result = new SourceQueryResult(q)
                                                                             {
                                                                                 Sequences = sequences.GetAllIntersecting(DateTime.UtcNow, s => new Sequence(s))
                                                                             };

                                                                _sequenceListQueue.Enqueue(result);

                                                                DecrementActiveQueryCount();

                                                                // Let next go through.
                                                                _sourceDataAccessSync.Set();
                                                            }, null);
                    }

                    // Raised for every query once it is recorded or handed to BeginGetSequences,
                    // not when its data arrives.
                    OnQueryReceived();
                }
            }
            catch (ObjectDisposedException)
            {
            }
        }

        #endregion

        private void OnQueryReceived()
        {
            EventHandler handler = QueryReceived;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        protected virtual void OnSequencesRetrieved(SequencesEventArgs e)
        {
            var handler = SequencesRetrieved;

            if (handler != null)
            {
                handler(this, e);
            }
        }

        private void _eventTimer_Tick(object sender, EventArgs e)
        {
            // When we can get the waitHandle, then we know we're not
            // responding to any events in the main thread.
            if (_waitHandle.Wait(1))
            {
                var list = new List<SourceQueryResult>();
                SourceQueryResult result;

                // At most one result is published per tick, each in its own one-element list; the
                // rest wait for later ticks, so 5 queued results take at least 500 ms.
                if (_sequenceListQueue.TryDequeue(out result))
                {
                    Trace.WriteLine(string.Format(CultureInfo.InvariantCulture,
                                                  "[UnitTestQueryDispatcher] One event dequeued, {0} left.",
                                                  _sequenceListQueue.Count));
                    list.Add(result);
                    var args = new SequencesEventArgs(list);
                    OnSequencesRetrieved(args);
                }
            }
        }

        #region Implementation of IDisposable

        public void Dispose()
        {
            // Disposing the gate makes a running or later GetSequences call stop at its next Wait
            // or Reset.
            _sourceDataAccessSync.Dispose();
        }

        #endregion
    }
}
