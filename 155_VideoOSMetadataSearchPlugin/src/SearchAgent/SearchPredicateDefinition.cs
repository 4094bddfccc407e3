/*
 * Builds the search predicate for one category from the current search criteria. The category's
 * own predicate always comes first. It is followed by a predicate from each filter definition
 * whose `TryGetSearchPredicate` succeeds for the criteria. All of them are combined into an
 * intersection. When no filter yields a predicate, the intersection holds only the category
 * predicate.
 */
using System.Collections.Generic;
using VideoOS.MetadataSearch.Plugin.Configuration;
using VideoOS.MetadataSearch.Plugin.Search.FilterDefinitions;
using VideoOS.MetadataSearch.Plugin.Search.Predicates;
using VideoOS.Platform.Search;

namespace VideoOS.MetadataSearch.Plugin.SearchAgent
{
    class SearchPredicateDefinition
    {
        readonly MetadataCategory _category;
        readonly IEnumerable<IFilterDefinition> _filterDefinitions;

        public SearchPredicateDefinition(
            MetadataCategory category, 
            IEnumerable<IFilterDefinition> filterDefinitions)
        {
            // Both arguments are required up front, so `CreateOverallPredicate` never meets a null
            // category or filter list.
            _category = category ?? throw new System.ArgumentNullException(nameof(category));
            _filterDefinitions = filterDefinitions ?? throw new System.ArgumentNullException(nameof(filterDefinitions));
        }

        public ISearchPredicate CreateOverallPredicate(SearchCriteria searchCriteria)
        {
            var predicates = new List<ISearchPredicate>();

            predicates.Add(_category.GetCategorySearchPredicate());

            foreach (var filterDefinition in _filterDefinitions)
            {
                // Filter definitions that return false contribute nothing; they add no predicate
                // that matches everything.
                if (filterDefinition.TryGetSearchPredicate(searchCriteria, out var predicate))
                {
                    predicates.Add(predicate);
                }
            }

            return new CompositeIntersectSearchPredicate(predicates);
        }
    }
}
