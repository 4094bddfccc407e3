using System;
using System.Collections.Generic;

namespace VideoOS.Platform.Search
{
    /// <summary>
    /// Result ready arguments between a search plugin extension and the search maneger
    /// </summary>
    internal class SearchAgentResultReadyEventArgs : EventArgs
    {
        /// <summary>
        /// Gets/sets the actual sessionId for the search if applicable
        /// </summary>
        public Guid SessionId { get; set; }

        /// <summary>
        /// Gets/sets the collection of search results that are ready
        /// </summary>
        public IEnumerable<SearchResultData> SearchResults { get; set; }
    }
}
