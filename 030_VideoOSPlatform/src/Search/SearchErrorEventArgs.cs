using System;
using VideoOS.Platform.Search.Errors;

namespace VideoOS.Platform.Search
{
    /// <summary>
    /// Event arguments for an error that has occured in a searchplugin extension
    /// </summary>
    public class SearchErrorEventArgs : EventArgs
    {
        /// <summary>
        /// Gets/sets the search agent error
        /// </summary>
        public SearchError SearchError { get; set; }

        /// <summary>
        /// Gets the search definition that was searching
        /// </summary>
        public SearchDefinition SearchDefinition { get; set; }

        /// <summary>
        /// Gets the id of the search session that the error belongs to
        /// </summary>
        public Guid SessionId { get; set; }
    }
}
