/*
 * Wraps a list of single search results for an event, storing the given list itself rather than a
 * copy.
 */
using System;
using System.Collections.Generic;

using VideoOS.RemoteClient.Plugin.CentralizedSearch.Models.Wrappers;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.Models
{
	public class SearchResultsReadyEventArgs : EventArgs
	{
		public List<ISingleSearchResultDataWrapper> SearchResults { get; }

		public SearchResultsReadyEventArgs(List<ISingleSearchResultDataWrapper> searchResults)
		{
			SearchResults = searchResults;
		}
	}
}
