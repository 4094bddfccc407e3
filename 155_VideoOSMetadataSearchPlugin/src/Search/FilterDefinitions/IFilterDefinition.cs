/*
 * Try-style step that derives an ISearchPredicate from the search criteria, returning false when
 * none applies.
 */
using VideoOS.MetadataSearch.Plugin.Search.Predicates;
using VideoOS.Platform.Search;

namespace VideoOS.MetadataSearch.Plugin.Search.FilterDefinitions
{
    interface IFilterDefinition
    {
        bool TryGetSearchPredicate(SearchCriteria searchCriteria, out ISearchPredicate searchPredicate);
    }
}
