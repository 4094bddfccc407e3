using System.Collections.Generic;
using System.Threading;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Models.Wrappers;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.Models.Combiners
{
    /// <summary>
    /// Or keeps a result that matches any definition. And keeps only results that match every
    /// definition.
    /// </summary>
    public enum SearchResultCombineType
    {
        /// <summary>OR operation</summary>
        Or,

        /// <summary>AND operation</summary>
        And
    }

    /// <summary>
    /// Merges the per-definition results into a combined list. Implementations should check the
    /// token and stop early when it is cancelled.
    /// </summary>
    internal interface ISearchResultCombiner
    {
        /// <summary>
        /// Combines the results of multiple searches.
        /// </summary>
        /// <param name="searchResults">The search results.</param>
        /// <param name="searchResultCombineType">The search result combine type.</param>
        /// <param name="searchDefinitionCount">Number of search results in searchResults. Number of single search types minus one.</param>
        /// <param name="cancellationToken">A cancellation token that can signal when an ongoing search shall be interrupted.</param>
        /// <returns>The combined search results.</returns>
        List<ISearchResultDataWrapper> Combine(List<ISingleSearchResultDataWrapper> searchResults, SearchResultCombineType searchResultCombineType, int searchDefinitionCount, CancellationToken cancellationToken);
    }
}
