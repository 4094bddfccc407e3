using System;
using System.Collections.Generic;

namespace VideoOS.Platform.Search
{
    /// <summary>
    /// Data of the <see cref="ISearchManager.SearchResultReady"/> event: a batch of results of one
    /// search definition in one search session.
    /// </summary>
    public class SearchResultReadyEventArgs : EventArgs
    {
        public Guid SessionId { get; set; }

        public SearchDefinition SearchDefinition { get; set; }

        public IEnumerable<SearchResultData> SearchResults { get; set; }
    }
}
