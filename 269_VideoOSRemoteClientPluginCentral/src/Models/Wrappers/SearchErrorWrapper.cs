using VideoOS.Platform.Search;
using VideoOS.Platform.Search.Errors;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.Models.Wrappers
{
    /// <summary>
    /// A wrapper for a SearchError object + more info
    /// </summary>
    public class SearchErrorWrapper : ISearchErrorWrapper
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SearchErrorWrapper"/> class.
        /// </summary>
        /// <param name="searchError">The search error.</param>
        /// <param name="searchDefinition">The search definition.</param>
        /// <param name="categoryName">The category name.</param>
        public SearchErrorWrapper(SearchError searchError, SearchDefinition searchDefinition, string categoryName)
        {
            // This only stores the error with the definition and category it came from, for
            // display. Nothing is checked.
            SearchError = searchError;
            SearchDefinition = searchDefinition;
            CategoryName = categoryName;
        }

        /// <summary>
        /// Gets the search error.
        /// </summary>
        /// <value>
        /// The search error.
        /// </value>
        public SearchError SearchError { get; }

        /// <summary>
        /// Gets the search definition.
        /// </summary>
        /// <value>
        /// The search definition.
        /// </value>
        public SearchDefinition SearchDefinition { get; }

        /// <summary>
        /// Gets the name of the category.
        /// </summary>
        /// <value>
        /// The name of the category.
        /// </value>
        public string CategoryName { get; }
    }
}
