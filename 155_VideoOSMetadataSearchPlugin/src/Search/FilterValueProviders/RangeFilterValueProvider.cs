/*
 * Reads the low and high ends of a double range filter from the search criteria and multiplies
 * both by a fixed scale, returning them as a single tuple.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.MetadataSearch.Plugin.Search.Filters;
using VideoOS.Platform.Search;
using VideoOS.Platform.Search.FilterValues;

namespace VideoOS.MetadataSearch.Plugin.Search.FilterValueProviders
{
    class RangeFilterValueProvider : IFilterValueProvider<(double, double)>
    {
        readonly RangeSearchFilter _filter;
        /// <summary>
        /// Factor applied to both ends; the default of 1 leaves the filter's values unchanged.
        /// </summary>
        readonly double _scale;

        /// <summary>
        /// Provides a filter value.
        /// </summary>
        /// <param name="filter">Filter to get filter value from.</param>
        /// <param name="scale">Scale value parameter to multiply filter value with.</param>
        public RangeFilterValueProvider(RangeSearchFilter filter, double scale = 1)
        {
            _filter = filter ?? throw new ArgumentNullException(nameof(filter));
            _scale = scale;
        }

        public IEnumerable<(double, double)> GetFilterValues(SearchCriteria searchCriteria)
        {
            // Only the first range value for the filter is used; a missing criteria or value gives
            // an empty sequence.
            if (searchCriteria?.GetFilterValues<DoubleRangeFilterValue>(_filter)?.FirstOrDefault() is not { } rangeValue)
            {
                return Enumerable.Empty<(double, double)>();
            }

            // For example, Low 1.5 and High 2 with a scale of 100 give (150, 200).
            double lower = rangeValue.Low * _scale;
            double upper = rangeValue.High * _scale;

            return new[] {(lower, upper)};
        }
    }
}
