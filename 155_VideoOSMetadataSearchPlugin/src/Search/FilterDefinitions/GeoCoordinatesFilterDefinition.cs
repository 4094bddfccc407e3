/*
 * Turns the geo coordinates value found in a search criteria into a GeoCoordinatesPredicate over
 * the configured latitude and longitude property names. Only the first value for the filter is
 * used. When there is none, the definition reports no predicate, and when one is present but not
 * valid it throws.
 */
using System;
using System.Linq;
using VideoOS.MetadataSearch.Plugin.Search.Filters;
using VideoOS.MetadataSearch.Plugin.Search.Predicates;
using VideoOS.MetadataSearch.Plugin.SearchAgent;
using VideoOS.Platform.Search;

namespace VideoOS.MetadataSearch.Plugin.Search.FilterDefinitions
{
    internal class GeoCoordinatesFilterDefinition : IFilterDefinition
    {
        private readonly string _latitudeName;
        private readonly string _longitudeName;
        private readonly GeoCoordinatesSearchFilter _searchFilter;

        public GeoCoordinatesFilterDefinition(string latitudeName, string longitudeName, GeoCoordinatesSearchFilter searchFilter)
        {
            _latitudeName = latitudeName ?? throw new ArgumentNullException(nameof(latitudeName));
            _longitudeName = longitudeName ?? throw new ArgumentNullException(nameof(longitudeName));
            _searchFilter = searchFilter ?? throw new ArgumentNullException(nameof(searchFilter));
        }

        /// <summary>
        /// Returns false when nothing is set, so callers can skip this filter. A value with either
        /// coordinate unparsed or reset gets an InvalidFilterValueException carrying the filter's
        /// display name instead of false.
        /// </summary>
        public bool TryGetSearchPredicate(SearchCriteria searchCriteria, out ISearchPredicate searchPredicate)
        {
            if (!IsSet(searchCriteria))
            {
                searchPredicate = null;
                return false;
            }

            var filterValue = GetFilterValue(searchCriteria);
            if (!filterValue.IsValid)
            {
                throw new InvalidFilterValueException(MetadataSearch.Common.Resources.Strings.GeoCoordinatesFilterName);
            }

            // Distance is passed through unchanged, so a distance of 0 still yields a predicate.
            searchPredicate = new GeoCoordinatesPredicate(_latitudeName, _longitudeName, filterValue.Latitude, filterValue.Longitude, filterValue.Distance);
            return true;
        }

        private bool IsSet(SearchCriteria searchCriteria)
        {
            var filterValue = GetFilterValue(searchCriteria);
            return filterValue != null;
        }

        /// <summary>
        /// A null criteria, a null value list and an empty list all give null.
        /// </summary>
        private GeoCoordinatesFilterValue GetFilterValue(SearchCriteria searchCriteria)
        {
            if (searchCriteria == null)
            {
                return null;
            }

            var filterValues = searchCriteria.GetFilterValues<GeoCoordinatesFilterValue>(_searchFilter);
            if (filterValues == null)
            {
                return null;
            }

            return filterValues.FirstOrDefault();
        }
    }
}
