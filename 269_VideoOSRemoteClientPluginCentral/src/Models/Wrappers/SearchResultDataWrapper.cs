using VideoOS.Platform.Search;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.Models.Wrappers
{
    /// <summary>
    /// Wraps and preserves meta information about the <see cref="SearchResultData">search result</see>.
    /// </summary>
    /// <seealso cref="ISearchResultDataWrapper" />
    public class SearchResultDataWrapper : ISearchResultDataWrapper
    {
        /// <summary>
        /// The search definition this result came from, kept alongside the result as context.
        /// </summary>
        public ISearchDefinitionWrapper SearchDefinitionWrapper { get; }

        /// <summary>
        /// Gets the search result.
        /// </summary>
        public SearchResultData SearchResultData { get; }

        /// <summary>
        /// Kept with the result so code holding only the wrapper can reach the client's
        /// controllers.
        /// </summary>
        public IControllerManager ControllerManager { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="SearchResultDataWrapper"/> class.
        /// </summary>
        /// <param name="searchDefinitionWrapper">The <see cref="SearchDefinitionWrapper"/>.</param>
        /// <param name="searchResultData">The search result.</param>
        /// <param name="controllerManager">The controller manager.</param>
        public SearchResultDataWrapper(ISearchDefinitionWrapper searchDefinitionWrapper, SearchResultData searchResultData, IControllerManager controllerManager)
        {
            SearchDefinitionWrapper = searchDefinitionWrapper;
            SearchResultData = searchResultData;
            ControllerManager = controllerManager;
        }
    }
}
