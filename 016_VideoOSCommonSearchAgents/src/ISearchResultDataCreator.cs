/*
 * Contract for turning result rows of a data-contract type into SearchResultData for the given
 * cameras and management server.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using VideoOS.Platform;
using VideoOS.Platform.Search;

namespace VideoOS.Common.SearchAgents
{
    public interface ISearchResultDataCreator<in T> where T : IExtensibleDataObject
    {
        IEnumerable<SearchResultData> Create(T[] lines, IEnumerable<Item> camerasGuid, ManagementServerSettings server);
    }
}
