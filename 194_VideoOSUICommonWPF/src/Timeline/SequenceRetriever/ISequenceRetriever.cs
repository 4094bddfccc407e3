using System;
using System.Collections.Generic;
using VideoOS.UI.Common.WPF.Timeline.InterfaceData;

namespace VideoOS.UI.Common.WPF.Timeline.SequenceRetriever
{
    /// <summary>
    /// Fetches the sequences that source queries ask for and reports them, as they arrive, through SequencesRetrieved.
    /// </summary>
    public interface ISequenceRetriever : IDisposable
    {
        event EventHandler<SequencesEventArgs> SequencesRetrieved;

        /// <summary>
        /// True once the retriever is disposed: it takes no more queries.
        /// </summary>
        bool IsShutdown { get; }

        void GetSequences(IEnumerable<SourceQuery> queries);
    }
}
