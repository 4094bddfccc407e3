/*
 * Turns the first age value of the person filter category into one (minimum, maximum) tuple, or
 * yields nothing when no age filter is set.
 */
using System.Collections.Generic;
using System.Linq;
using VideoOS.Platform.Search;
using VideoOS.Platform.Search.FilterCategories;
using VideoOS.Platform.Search.FilterValues;
using VideoOS.Platform.Search.FilterValues.Standard;

namespace VideoOS.MetadataSearch.Plugin.Search.FilterValueProviders
{
    class AgeValueProvider : IFilterValueProvider<(double, double)>
    {
        public IEnumerable<(double, double)> GetFilterValues(SearchCriteria searchCriteria)
        {
            // A null lookup result and an empty list both fall through to the empty sequence.
            if (PersonSearchFilterCategory.GetAgeFilterValues(searchCriteria)?.FirstOrDefault() is not { } ageValue)
            {
                return Enumerable.Empty<(double, double)>();
            }

            double lower = ageValue.MinimumAge;
            double upper = ageValue.MaximumAge;

            return new[] { (lower, upper) };
        }
    }
}
