using System;
using System.Collections.Generic;

namespace VideoOS.Platform.Search
{
    /// <summary>
    /// Search generic input collected from User Components
    /// </summary>
    public class SearchInput
    {
        /// <summary>
        /// The unique id of the instance.
        /// </summary>
        public Guid SessionId { get; }

        /// <summary>
        /// Start time when searching
        /// </summary>
        public DateTime From { get; }

        /// <summary>
        /// End time when searching
        /// </summary>
        public DateTime To { get; }

        /// <summary>
        /// Items that will be searched
        /// </summary>
        public IEnumerable<Item> Items { get;  }

        /// <summary>
        /// Determines the sort order to use when added search results.
        /// </summary>
        public SearchSortOrder SortOrder { get; }

        /// <summary>
        /// Constructor of Search Input
        /// </summary>
        /// <param name="sessionId">Search Session ID of this input</param>
        /// <param name="from">Start time when searching</param>
        /// <param name="to">End time when searching</param>
        /// <param name="items">Items to search</param>
        /// <param name="sortOrder">Indicates how the search results can be expected to be sorted.</param>
        public SearchInput(Guid sessionId, DateTime from, DateTime to, IEnumerable<Item> items, SearchSortOrder sortOrder)
        {
            // The values are stored exactly as given, with no checks; this constructor does not
            // require From to be earlier than To, and it does not reject a null Items.
            this.SessionId = sessionId;
            this.From = from;
            this.To = to;
            // The sequence is kept by reference rather than copied, so a lazy or mutable source is
            // read again each time Items is enumerated.
            this.Items = items;
            this.SortOrder = sortOrder;
        }

        /// <summary>
        /// Constructor of Search Input
        /// </summary>
        /// <param name="sessionId">Search Session ID of this input</param>
        /// <param name="from">Start time when searching</param>
        /// <param name="to">End time when searching</param>
        /// <param name="items">Items to search</param>
        public SearchInput(Guid sessionId, DateTime from, DateTime to, IEnumerable<Item> items)
            : this(sessionId, from, to, items, SearchSortOrder.Unspecified) {}
    }
}
