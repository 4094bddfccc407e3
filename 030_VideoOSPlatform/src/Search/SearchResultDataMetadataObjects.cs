using System;
using System.Collections.Generic;

namespace VideoOS.Platform.Search
{
    /// <summary>
    /// The metadata objects, by object id, that a search result covers in one metadata source and
    /// time span.
    /// </summary>
    public class SearchResultDataMetadataObjects
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SearchResultDataMetadataObjects"/> class.
        /// </summary>
        /// <param name="metadataItem">The metadata source.</param>
        /// <param name="objectIds">The ids of the objects in the metadata.</param>
        /// <param name="from">Start of the time span (UTC).</param>
        /// <param name="to">End of the time span (UTC).</param>
        public SearchResultDataMetadataObjects(Item metadataItem, IEnumerable<int> objectIds, DateTime from, DateTime to)
        {
            MetadataItem = metadataItem;
            ObjectIds = objectIds;
            From = from;
            To = to;
        }

        /// <summary>
        /// Gets the metadata source.
        /// </summary>
        public Item MetadataItem { get; }

        /// <summary>
        /// Gets the ids of the objects in the metadata.
        /// </summary>
        public IEnumerable<int> ObjectIds { get; }

        /// <summary>
        /// Gets the start of the time span (UTC).
        /// </summary>
        public DateTime From { get; }

        /// <summary>
        /// Gets the end of the time span (UTC).
        /// </summary>
        public DateTime To { get; }
    }
}
