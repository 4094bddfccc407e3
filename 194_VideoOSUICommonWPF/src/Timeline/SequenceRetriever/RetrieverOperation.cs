using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using VideoOS.UI.Common.WPF.Timeline.InterfaceData;

namespace VideoOS.UI.Common.WPF.Timeline.SequenceRetriever
{
    /// <summary>
    /// One fetch of a sequence retriever for a bundle of queries, run on a worker thread: OnExecute adds the sequences found
    /// and flushes them as results for the queries.
    /// </summary>
    public abstract class RetrieverOperation
    {
        private readonly List<Sequence> _sequences = new List<Sequence>();

        internal event EventHandler<SequencesEventArgs> DataRetrieved;

        protected RetrieverOperation(SourceQuery query)
            : this(new[] { query }.ToSortedEnumerable())
        {
        }

        protected RetrieverOperation(ISortedEnumerable<SourceQuery> queries)
        {
            Queries = queries;
        }

        /// <summary>
        /// The queries of the operation, sorted by time.
        /// </summary>
        public ISortedEnumerable<SourceQuery> Queries { get; private set; }

        /// <summary>
        /// Set when the retriever shuts down.
        /// </summary>
        public CancellationToken CancellationToken { get; internal set; }

        internal void Execute()
        {
            OnExecute();
        }

        protected abstract void OnExecute();

        protected void AddSequence(Sequence sequence)
        {
            var index = _sequences.BinarySearch(sequence);
            _sequences.Insert(index < 0 ? ~index : index, sequence);
        }

        protected void AddSortedSequences(IEnumerable<Sequence> sequences)
        {
            foreach (var sequence in sequences)
            {
                AddSequence(sequence);
            }
        }

        /// <summary>
        /// Reports the sequences added so far that meet each query's interval; clearCache starts the next report empty,
        /// else it reports these again with what is added later.
        /// </summary>
        protected void FlushSequences(bool clearCache)
        {
            Flush(Queries, clearCache);
        }

        protected void FlushSequences(ISequenceSource source, bool clearCache)
        {
            Flush(Queries.Where(q => q.Source.Equals(source)), clearCache);
        }

        protected void FlushSequences(Guid sourceId, Guid informationId, bool clearCache)
        {
            Flush(Queries.Where(q => q.Source.SourceId == sourceId && q.Source.InformationId == informationId), clearCache);
        }

        private void Flush(IEnumerable<SourceQuery> queries, bool clearCache)
        {
            var results = queries.Select(q => new SourceQueryResult(q) { Sequences = _sequences.GetAllIntersecting(q) }).ToList();
            if (clearCache)
            {
                _sequences.Clear();
            }
            OnDataRetrieved(results);
        }

        protected void OnDataRetrieved(IEnumerable<SourceQueryResult> results)
        {
            DataRetrieved?.Invoke(this, new SequencesEventArgs(results));
        }
    }
}
