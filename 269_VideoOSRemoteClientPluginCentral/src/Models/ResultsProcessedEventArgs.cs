/*
 * Carries one processing pass's output to ResultsProcessed subscribers: the sorted combined
 * results, the ones matching ids awaiting reselection, the filters ignored by partial results, the
 * partial results left out, and the number of single results held before filtering and combining.
 */
using System;
using System.Collections.Generic;

using VideoOS.Platform.Search;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Models.Wrappers;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.Models
{
	internal class ResultsProcessedEventArgs : EventArgs
	{
		public IReadOnlyList<ISearchResultDataWrapper> SearchResults { get; }

		/// <summary>
		/// The preprocessor builds a fresh set for each pass, so changes a subscriber makes here do
		/// not alter its stored reselection ids.
		/// </summary>
		public ISet<ISearchResultDataWrapper> SearchResultsToReselect { get; }

		public IReadOnlyCollection<SearchFilter> IgnoredSearchFilters { get; }

		public IReadOnlyCollection<ISingleSearchResultDataWrapper> RemovedPartialResults { get; }

		/// <summary>
		/// Counts every retained single result, including partial ones left out, so it can exceed
		/// the number of entries in SearchResults.
		/// </summary>
		public int RawResultsCount { get; }

		public ResultsProcessedEventArgs(IReadOnlyList<ISearchResultDataWrapper> searchResults, ISet<ISearchResultDataWrapper> searchResultsToReselect, IReadOnlyCollection<SearchFilter> ignoredSearchFilters, IReadOnlyCollection<ISingleSearchResultDataWrapper> removedPartialResults, int rawResultsCount)
		{
			SearchResults = searchResults;
			SearchResultsToReselect = searchResultsToReselect;
			IgnoredSearchFilters = ignoredSearchFilters;
			RemovedPartialResults = removedPartialResults;
			RawResultsCount = rawResultsCount;
		}
	}
}
