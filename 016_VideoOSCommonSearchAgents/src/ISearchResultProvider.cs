/*
 * Contract for fetching result rows of a data-contract type from one management server for a
 * search criteria, a time span and a camera set.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using VideoOS.Platform;
using VideoOS.Platform.Search;

namespace VideoOS.Common.SearchAgents
{
    public interface ISearchResultProvider<out T> where T : IExtensibleDataObject
    {
        T[] Get(ManagementServerSettings server, SearchCriteria searchCriteria, DateTime from, DateTime to, IEnumerable<Item> cameras);
    }
}
