namespace VideoOS.UI.Common.WPF.Timeline.QueryDispatcher
{
    using System;
    using System.Collections.Generic;

    using VideoOS.UI.Common.WPF.Timeline.InterfaceData;

    /// <summary>
    /// ISourceQueryDispatcher encapsulates the mechanism that dispatches requests to real (or mock) servers asking for sequence-information.
    /// </summary>
    public interface ISourceQueryDispatcher
    {
        /// <summary>
        /// Triggered when sequences have arrived
        /// </summary>
        event EventHandler<SequencesEventArgs> SequencesRetrieved;

        /// <summary>
        /// Sends the queries; results arrive later through SequencesRetrieved rather than as a
        /// return value.
        /// </summary>
        void GetSequences(IEnumerable<SourceQuery> queries);
    }
}
