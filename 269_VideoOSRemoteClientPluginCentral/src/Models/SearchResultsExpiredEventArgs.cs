using System;
using System.Collections.Generic;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Models.Wrappers;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.Models
{
    /// <summary>
    /// Event args that indicates which search results have expired.
    /// </summary>
    /// <seealso cref="EventArgs" />
    public class SearchResultsExpiredEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the search results that have expired.
        /// </summary>
        /// <value>The expired search results.</value>
        public List<ISearchResultDataWrapper> SearchResults { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="SearchResultsExpiredEventArgs"/> class.
        /// </summary>
        /// <param name="searchResults">The search results.</param>
        public SearchResultsExpiredEventArgs(List<ISearchResultDataWrapper> searchResults)
        {
            // The list is stored by reference, so changes made to it by the caller are seen by
            // handlers.
            SearchResults = searchResults;
        }
    }
}
