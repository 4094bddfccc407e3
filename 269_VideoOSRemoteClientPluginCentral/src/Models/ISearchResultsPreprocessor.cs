using System;
using System.Collections.Generic;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Models.Combiners;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Models.Wrappers;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.Models
{
    /// <summary>
    /// Collects single search results from the running searches and combines them off the UI
    /// thread. Consumers are told through ResultsProcessed when a new combined list is ready.
    /// </summary>
    internal interface ISearchResultsPreprocessor : IDisposable
    {
        /// <summary>
        /// Threaded call to combine the results of multiple searches.
        /// </summary>
        event EventHandler<ResultsProcessedEventArgs> ResultsProcessed;

        /// <summary>
        /// Indicates that the processing state has been changed <see cref="IsProcessing" />.
        /// </summary>
        event EventHandler<EventArgs> IsProcessingChanged;

        /// <summary>
        /// Custom comparer to be used when sorting the results.
        /// </summary>
        /// <remarks>If null is passed, the results are unsorted.</remarks>
        IComparer<ISearchResultDataWrapper> Comparer { get; set; }

        /// <summary>
        /// Returns true when search results processing is in progress. Or one of the properties have been changed.
        /// </summary>
        /// <remarks>
        /// The <see cref="IsProcessing" /> property needs to be considered, since some properties has delayed initialization (to give the UI class time to connect to the this interface).
        /// </remarks>
        bool IsProcessing { get; }

        /// <summary>
        /// Returns true when include partial results in the combined results.
        /// </summary>
        bool IncludePartialResults { get; }

        /// <summary>
        /// The type of operation the called is requesting by combining the results.
        /// </summary>
        SearchResultCombineType SearchResultCombineType { get; set; }

        /// <summary>
        /// Gets or sets the search definition count (number of single search types minus one).
        /// </summary>
        int SearchDefinitionCount { get; set; }

        /// <summary>
        /// Cancels searching.
        /// </summary>
        void Cancel();

        /// <summary>
        /// Sets the property to include 'partial' results in the combined results.
        /// </summary>
        /// <param name="includePartialResults">True to combine display partial results, otherwise false.</param>
        /// <param name="searchResultIdsToReselect">Search results that should be reselected when next delayed combined search result is generated.</param>
        void SetIncludePartialResults(bool includePartialResults, IEnumerable<Guid> searchResultIdsToReselect);

        /// <summary>
        /// Sets the results to reselect.
        /// </summary>
        /// <param name="searchResultIdsToReselect">Search results that should be reselected when next delayed combined search result is generated.</param>
        void SetResultsToReselect(IEnumerable<Guid> searchResultIdsToReselect);

        /// <summary>
        /// Adds the individual search results to be used to add to the combined search result.
        /// </summary>
        /// <param name="items">Search results to be added to the instance already collected search results.</param>
        void AddResults(IEnumerable<ISingleSearchResultDataWrapper> items);

        /// <summary>
        /// Clears all collected search results and combined search result.
        /// </summary>
        /// <param name="searchResultIdsToReselect">Search results that should be reselected when next delayed combined search result is generated.</param>
        void Clear(IEnumerable<Guid> searchResultIdsToReselect);

        /// <summary>
        /// Will see it it is time to send an event when the combined search result is ready.
        /// Normally this is done in a threaded background process, but it needs to run once after the search editing has stopped to indicate that the search results can be used (for the editor widget).
        /// </summary>
        /// <param name="forceEvent">True to create the <see cref="ResultsProcessed" /> event, regardless of current processing state.</param>
        /// <remarks>
        /// If the code calling this method is the search view model, the search model is done processing and the search results can be sent to the search results view model. Next step chain of events navigates the UI to the results page.
        /// </remarks>
        void EvaluateResultsProcessedEvent(bool forceEvent = false);
    }
}
