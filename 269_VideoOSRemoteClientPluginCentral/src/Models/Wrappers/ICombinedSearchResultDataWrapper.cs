/*
 * Extends a search result with the single results it was combined from and a
 * fabricated-trigger-time flag.
 */
using System.Collections.Generic;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.Models.Wrappers
{
	public interface ICombinedSearchResultDataWrapper : ISearchResultDataWrapper
	{
		bool IsTriggerTimeFabricated { get; }

		List<ISingleSearchResultDataWrapper> SubSearchResults { get; }
	}
}
