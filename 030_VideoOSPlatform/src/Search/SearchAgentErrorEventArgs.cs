using System;
using VideoOS.Platform.Search.Errors;

namespace VideoOS.Platform.Search
{
    /// <summary>
    /// Event arguments for an error that has occured in a search plugin extension
    /// </summary>
    internal class SearchAgentErrorEventArgs : EventArgs
    {
        /// <summary>
        /// Gets/sets the actual sessionId for the search if applicable
        /// </summary>
        public Guid SessionId { get; set; }

        /// <summary>
        /// Gets/sets the search agent error
        /// </summary>
        public SearchError SearchError { get; set; }
    }
}
