using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.UI.Common.WPF.Timeline.InterfaceData;

namespace VideoOS.UI.Common.WPF.Timeline.SequenceRetriever
{
    /// <summary>
    /// A sequence retriever that queues its queries and, on a background thread, bundles the most urgent one (the lowest
    /// priority value) with the queries that the derived class takes along into a retriever operation; at most the given
    /// number of operations run at once. Queries whose priority is PriorityIgnore are dropped.
    /// </summary>
    public abstract class SequenceRetrieverBase : ISequenceRetriever
    {
        private readonly List<SourceQuery> _pendingQueries = new List<SourceQuery>();
        private readonly CancellationTokenSource _shutdown = new CancellationTokenSource();
        private readonly SemaphoreSlim _operationSlots;

        public event EventHandler<SequencesEventArgs> SequencesRetrieved;

        protected SequenceRetrieverBase(Guid serverId, string threadName)
            : this(serverId, threadName, 0)
        {
        }

        /// <summary>
        /// With no maximum (0) the configured MaxConcurrentQueries holds.
        /// </summary>
        protected SequenceRetrieverBase(Guid serverId, string threadName, int maxConcurrentQueries)
        {
            ServerId = serverId;
            _operationSlots = new SemaphoreSlim(maxConcurrentQueries > 0 ? maxConcurrentQueries : TimelineConfiguration.GetMaxConcurrentQueries(this, serverId));
            new Thread(Run) { Name = threadName, IsBackground = true }.Start();
        }

        public Guid ServerId { get; private set; }

        public bool IsShutdown { get; private set; }

        protected TimeSpan TimeSpanOptimizationHint
        {
            get { return TimelineConfiguration.GetTimeSpanOptimizationHint(this, ServerId); }
        }

        public void GetSequences(IEnumerable<SourceQuery> queries)
        {
            lock (_pendingQueries)
            {
                _pendingQueries.AddRange(queries);
                Monitor.Pulse(_pendingQueries);
            }
        }

        public void Dispose()
        {
            IsShutdown = true;
            _shutdown.Cancel();
            lock (_pendingQueries)
            {
                _pendingQueries.Clear();
                Monitor.Pulse(_pendingQueries);
            }
        }

        /// <summary>
        /// Makes the operation for the selected query; selectedQueries are the available queries it also answers (null for none).
        /// </summary>
        protected abstract RetrieverOperation CreateRetrieverOperation(SourceQuery selectedQuery, IEnumerable<SourceQuery> availableQueryList, out IEnumerable<SourceQuery> selectedQueries);

        /// <summary>
        /// The queries of the selected query's source that join it without a gap, within the time span given.
        /// </summary>
        protected static ISortedEnumerable<SourceQuery> BundleQueriesSingleSource(SourceQuery selectedQuery, IEnumerable<SourceQuery> availableQueryList, TimeSpan timeSpanOptimizationHint)
        {
            return Bundle(selectedQuery, availableQueryList.Where(q => q.Source.Equals(selectedQuery.Source)), timeSpanOptimizationHint);
        }

        /// <summary>
        /// The queries of any source (of the selected query's device only, with includeSameGuid) that join the selected
        /// query without a gap, within the time span given, and their sources.
        /// </summary>
        protected static ISortedEnumerable<SourceQuery> BundleQueriesMultipleSources(SourceQuery selectedQuery, IEnumerable<SourceQuery> availableQueryList, TimeSpan timeSpanOptimizationHint, bool includeSameGuid, out List<ISequenceSource> sequenceSourcesToUse)
        {
            var bundle = Bundle(selectedQuery, availableQueryList.Where(q => !includeSameGuid || q.Source.SourceId == selectedQuery.Source.SourceId), timeSpanOptimizationHint);
            sequenceSourcesToUse = bundle.Select(q => q.Source).Distinct().ToList();
            return bundle;
        }

        private static ISortedEnumerable<SourceQuery> Bundle(SourceQuery selectedQuery, IEnumerable<SourceQuery> candidates, TimeSpan timeSpan)
        {
            var sorted = candidates.Where(q => !ReferenceEquals(q, selectedQuery)).Concat(new[] { selectedQuery }).OrderBy(q => q).ToList();
            int first = sorted.IndexOf(selectedQuery), last = first;
            for (bool grown = true; grown;)
            {
                grown = false;
                if (first > 0 && sorted[first - 1].EndTime >= sorted[first].BeginTime && sorted[last].EndTime - sorted[first - 1].BeginTime <= timeSpan)
                {
                    first--;
                    grown = true;
                }
                if (last < sorted.Count - 1 && sorted[last + 1].BeginTime <= sorted[last].EndTime && sorted[last + 1].EndTime - sorted[first].BeginTime <= timeSpan)
                {
                    last++;
                    grown = true;
                }
            }
            return sorted.GetRange(first, last - first + 1).ToSortedEnumerable();
        }

        private void Run()
        {
            while (!IsShutdown)
            {
                SourceQuery selectedQuery;
                List<SourceQuery> availableQueries;
                lock (_pendingQueries)
                {
                    _pendingQueries.RemoveAll(q => q.Priority == SourceQuery.PriorityIgnore);
                    if (_pendingQueries.Count == 0)
                    {
                        Monitor.Wait(_pendingQueries);
                        continue;
                    }
                    selectedQuery = _pendingQueries.OrderBy(q => q.Priority).First();
                    _pendingQueries.Remove(selectedQuery);
                    availableQueries = _pendingQueries.ToList();
                }

                try
                {
                    _operationSlots.Wait(_shutdown.Token);
                }
                catch (OperationCanceledException)
                {
                    return;
                }

                IEnumerable<SourceQuery> selectedQueries;
                var operation = CreateRetrieverOperation(selectedQuery, availableQueries, out selectedQueries);
                if (selectedQueries != null)
                {
                    lock (_pendingQueries)
                    {
                        _pendingQueries.RemoveAll(q => selectedQueries.Contains(q));
                    }
                }
                operation.CancellationToken = _shutdown.Token;
                operation.DataRetrieved += (sender, e) => SequencesRetrieved?.Invoke(this, e);
                Task.Run(() =>
                {
                    try
                    {
                        operation.Execute();
                    }
                    catch (Exception exception)
                    {
                        Trace.TraceError("{0}: the sequences of {1} were not retrieved: {2}", GetType().Name, selectedQuery, exception);
                    }
                    finally
                    {
                        _operationSlots.Release();
                    }
                });
            }
        }
    }
}
