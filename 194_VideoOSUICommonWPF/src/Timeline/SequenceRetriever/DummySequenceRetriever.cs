/*
 * Serves timeline sequences from the generated test data in SourceData. CreateRetrieverOperation
 * wraps the selected query in a nested operation whose OnExecute fetches that source's sequences,
 * adds them in sorted order and then flushes them for the source.
 */
using System.Linq;

namespace VideoOS.UI.Common.WPF.Timeline.SequenceRetriever
{
    internal class DummySequenceRetriever : SequenceRetrieverBase
    {
        public DummySequenceRetriever()
            : base(System.Guid.Empty, "Dummy API retriever background thread", 5)
        {
        }

        protected override RetrieverOperation CreateRetrieverOperation(InterfaceData.SourceQuery selectedQuery, System.Collections.Generic.IEnumerable<InterfaceData.SourceQuery> availableQueryList, out System.Collections.Generic.IEnumerable<InterfaceData.SourceQuery> selectedQueryList)
        {
            // The operation is built from selectedQuery alone, so the available query list is
            // ignored and no other queries are reported as selected.
            selectedQueryList = null;
            return new DummyRetriever(selectedQuery);
        }

        private class DummyRetriever : RetrieverOperation
        {
            public DummyRetriever(InterfaceData.SourceQuery query)
                : base(query)
            {
            }
            protected override void OnExecute()
            {
                // This overload passes no delay, but it still blocks until the source's background
                // generation has finished.
                AddSortedSequences(TestData.SourceData.GetSourceData(Queries.First().Source).GetSequences(Queries.First()));
                FlushSequences(Queries.First().Source, true);
            }
        }
    }
}
