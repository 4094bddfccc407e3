/*
 * Maps a numeric range filter onto one search predicate. The value provider supplies (Low, High)
 * pairs, and the first pair is handed to the factory with the stored property name.
 */
using System;
using System.Linq;
using VideoOS.MetadataSearch.Plugin.Search.FilterValueProviders;
using VideoOS.MetadataSearch.Plugin.Search.Predicates;
using VideoOS.MetadataSearch.Plugin.Search.PredicateFactories;
using VideoOS.Platform.Search;

namespace VideoOS.MetadataSearch.Plugin.Search.FilterDefinitions
{
    internal class RangeFilterDefinition : IFilterDefinition
    {
        private readonly string _propertyName;
        private readonly IFilterValueProvider<(double Low, double High)> _valueProvider;
        private readonly ISearchPredicateFactory<(double Low, double High)> _factory;

        public RangeFilterDefinition(string propertyName, IFilterValueProvider<(double Low, double High)> valueProvider, ISearchPredicateFactory<(double Low, double High)> factory)
        {
            _propertyName = propertyName;
            _valueProvider = valueProvider ?? throw new ArgumentNullException(nameof(valueProvider));
            _factory = factory ?? throw new ArgumentNullException(nameof(factory));
        }

        public bool TryGetSearchPredicate(SearchCriteria searchCriteria, out ISearchPredicate searchPredicate)
        {
            if (!IsSet(searchCriteria))
            {
                searchPredicate = null;
                return false;
            }

            // Only the first pair counts: with pairs (10, 50) and (60, 90), the factory receives
            // (10, 50) and the second pair is ignored. First relies on IsSet having just found a
            // value, which holds as long as the provider returns the same values on both calls.
            var value = _valueProvider.GetFilterValues(searchCriteria).First();
            searchPredicate = _factory.Create(_propertyName, value);
            
            return true;
        }

        private bool IsSet(SearchCriteria searchCriteria)
        {
            return _valueProvider.GetFilterValues(searchCriteria).Any();
        }
    }
}
