/*
 * Produces a text predicate from the first string the value provider gives, using the factory and
 * the stored property name. An absent or empty first string means the filter is not set.
 */
using System;
using System.Linq;
using VideoOS.MetadataSearch.Plugin.Search.FilterValueProviders;
using VideoOS.MetadataSearch.Plugin.Search.Predicates;
using VideoOS.MetadataSearch.Plugin.Search.PredicateFactories;
using VideoOS.Platform.Search;

namespace VideoOS.MetadataSearch.Plugin.Search.FilterDefinitions
{
    internal class TextFilterDefinition : IFilterDefinition
    {
        private readonly string _propertyName;
        private readonly IFilterValueProvider<string> _valueProvider;
        private readonly ISearchPredicateFactory<string> _factory;

        public TextFilterDefinition(string propertyName, IFilterValueProvider<string> valueProvider, ISearchPredicateFactory<string> factory)
        {
            _propertyName = propertyName ?? throw new ArgumentNullException(nameof(propertyName));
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

            // Only the first string is used, so for values "abc" and "def" the predicate is built
            // from "abc".
            var name = _valueProvider.GetFilterValues(searchCriteria).First();
            searchPredicate = _factory.Create(_propertyName, name);

            return true;
        }

        private bool IsSet(SearchCriteria searchCriteria)
        {
            var values = _valueProvider.GetFilterValues(searchCriteria);
            // Only the first entry is checked. The values "" then "abc" count as not set, while
            // whitespace such as " " counts as set.
            return values.Any() && !string.IsNullOrEmpty(values.First());
        }
    }
}
