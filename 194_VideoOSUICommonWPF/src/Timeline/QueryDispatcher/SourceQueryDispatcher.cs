/*
 * Splits a batch of queries by the sequence retriever that answers each one and hands every
 * retriever its share in one call. It re-raises all retrievers' results as its own
 * SequencesRetrieved event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.UI.Common.WPF.Timeline.InterfaceData;
using VideoOS.UI.Common.WPF.Timeline.SequenceRetriever;

namespace VideoOS.UI.Common.WPF.Timeline.QueryDispatcher
{
    /// <summary>
    /// Hands each query to its source's sequence retriever and reports what every retriever retrieves.
    /// </summary>
    internal class SourceQueryDispatcher : ISourceQueryDispatcher
    {
        /// <summary>
        /// Retrievers already subscribed to. A retriever is added once and never removed, so its
        /// handler is attached only once.
        /// </summary>
        private readonly HashSet<ISequenceRetriever> _retrievers = new HashSet<ISequenceRetriever>();

        public event EventHandler<SequencesEventArgs> SequencesRetrieved;

        public void GetSequences(IEnumerable<SourceQuery> queries)
        {
            // Makes one group per retriever; for example, five queries over two retrievers give
            // two GetSequences calls.
            foreach (var retrieverQueries in queries.GroupBy(GetRetriever))
            {
                lock (_retrievers)
                {
                    if (_retrievers.Add(retrieverQueries.Key))
                    {
                        retrieverQueries.Key.SequencesRetrieved += Retriever_SequencesRetrieved;
                    }
                }
                // Called outside the lock, so only the subscription step is serialized.
                retrieverQueries.Key.GetSequences(retrieverQueries.ToList());
            }
        }

        protected virtual ISequenceRetriever GetRetriever(SourceQuery query)
        {
            return query.Source.SequenceRetriever;
        }

        private void Retriever_SequencesRetrieved(object sender, SequencesEventArgs e)
        {
            SequencesRetrieved?.Invoke(this, e);
        }
    }

    /// <summary>
    /// Answers every query from the test data's retriever, whatever the source's own retriever.
    /// </summary>
    internal class DummyQueryDispatcher : SourceQueryDispatcher
    {
        private readonly ISequenceRetriever _retriever = new DummySequenceRetriever();

        /// <summary>
        /// Every query maps to this one retriever, so each batch becomes a single call.
        /// </summary>
        protected override ISequenceRetriever GetRetriever(SourceQuery query)
        {
            return _retriever;
        }
    }
}
