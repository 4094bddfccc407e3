/*
 * Yields the license plate text from the first vehicle license plate filter value, or nothing when
 * none is set.
 */
using System.Collections.Generic;
using System.Linq;
using VideoOS.MetadataSearch.Plugin.Search.Filters;
using VideoOS.Platform.Search;
using VideoOS.Platform.Search.FilterCategories;
using VideoOS.Platform.Search.FilterValues;
using VideoOS.Platform.Search.FilterValues.Standard;

namespace VideoOS.MetadataSearch.Plugin.Search.FilterValueProviders
{
    class LicensePlateValueProvider : IFilterValueProvider<string>
    {
        public IEnumerable<string> GetFilterValues(SearchCriteria searchCriteria)
        {
            // The property pattern matches only when a first value exists and its LicensePlate is
            // not null.
            if (VehicleSearchFilterCategory.GetLicensePlateFilterValue(searchCriteria).FirstOrDefault() is not {LicensePlate: { } stringValue})
            {
                return Enumerable.Empty<string>();
            }

            return new[] { stringValue };
        }
    }
}
