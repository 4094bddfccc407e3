using System;

namespace VideoOS.Platform.Search
{
    /// <summary>
    /// Event arguments for when a search in a searchplugin extension is done.
    /// </summary>
    public class SearchDoneEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets the search definition that searched.
        /// </summary>
        public SearchDefinition SearchDefinition { get; set; }
    }
}
