using System;
using System.Collections.Generic;

namespace VideoOS.UI.Common.WPF.CustomControls
{
    /// <summary>
    /// The items that one search found, with the id that <see cref="ISearcher.Search"/> returned for it.
    /// </summary>
    public class SearchResult : EventArgs
    {
        public SearchResult(Guid searchId, IEnumerable<SearchItem> items)
        {
            SearchId = searchId;
            Items = items;
        }

        public Guid SearchId { get; }

        public IEnumerable<SearchItem> Items { get; }
    }
}
