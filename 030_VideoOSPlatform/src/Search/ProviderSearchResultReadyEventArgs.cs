using System;
using System.Collections.Generic;

namespace VideoOS.Platform.Search
{
    /// <summary>
    /// Gets the search results from the search provider plugin.
    /// </summary>
    public class ProviderSearchResultReadyEventArgs : EventArgs
    {
        /// <summary>
        /// Search results generated from a search provider plugin.
        /// </summary>
        public IEnumerable<SearchResultData> SearchResults { get; set; }
    }
}
