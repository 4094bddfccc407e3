/*
 * Reads filter values of type T out of the search criteria.
 */
using System.Collections.Generic;
using VideoOS.Platform.Search;

namespace VideoOS.MetadataSearch.Plugin.Search.FilterValueProviders
{
    interface IFilterValueProvider<T>
    {
        IEnumerable<T> GetFilterValues(SearchCriteria searchCriteria);
    }
}
