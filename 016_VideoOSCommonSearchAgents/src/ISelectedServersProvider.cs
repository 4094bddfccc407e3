/*
 * Contract for choosing which management servers a search should query, given its criteria.
 */
using System.Collections.Generic;
using VideoOS.Platform.Search;

namespace VideoOS.Common.SearchAgents
{
    public interface ISelectedServersProvider
    {
        IEnumerable<ManagementServerSettings> Get(SearchCriteria searchCriteria);
    }
}
