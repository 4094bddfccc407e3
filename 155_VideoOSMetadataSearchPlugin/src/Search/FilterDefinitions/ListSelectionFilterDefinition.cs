/*
 * Builds a predicate from a list selection filter. It asks the value provider for the selected
 * values, makes one predicate per value through the factory, and wraps them all in a
 * CompositeUnionSearchPredicate. No selection means no predicate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.MetadataSearch.Plugin.Search.FilterValueProviders;
using VideoOS.MetadataSearch.Plugin.Search.Predicates;
using VideoOS.MetadataSearch.Plugin.Search.PredicateFactories;
using VideoOS.MetadataSearch.Plugin.SearchAgent;
using VideoOS.Platform.Search;

namespace VideoOS.MetadataSearch.Plugin.Search.FilterDefinitions
{
    internal class ListSelectionFilterDefinition<T> : IFilterDefinition
    {
        private readonly string _propertyName;
        private readonly IFilterValueProvider<T> _valueProvider;
        private readonly ISearchPredicateFactory<T> _factory;

        public ListSelectionFilterDefinition(string propertyName, IFilterValueProvider<T> valueProvider, ISearchPredicateFactory<T> factory)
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

            // For a selection of two values A and B, this gives two predicates with the same
            // property name, combined in one composite. Duplicate values give duplicate
            // predicates.
            var selectedValues = _valueProvider.GetFilterValues(searchCriteria);
            var searchPredicates = new List<ISearchPredicate>();
            foreach (var value in selectedValues)
            {
                searchPredicates.Add(_factory.Create(_propertyName, value));
            }

            searchPredicate = new CompositeUnionSearchPredicate(searchPredicates);
            return true;
        }

        /// <summary>
        /// True when the provider returns at least one value; Any throws ArgumentNullException if
        /// the provider returns null.
        /// </summary>
        private bool IsSet(SearchCriteria searchCriteria)
        {
            return _valueProvider.GetFilterValues(searchCriteria).Any();
        }
    }
}
