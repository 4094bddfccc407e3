/*
 * Passes through the colors chosen in the vehicle category's color filter, returning an empty
 * sequence when there is no color value or its list is null.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using VideoOS.MetadataSearch.Plugin.Search.Filters;
using VideoOS.Platform.Search;
using VideoOS.Platform.Search.FilterCategories;
using VideoOS.Platform.Search.FilterValues;
using VideoOS.Platform.Search.FilterValues.Standard;

namespace VideoOS.MetadataSearch.Plugin.Search.FilterValueProviders
{
    class VehicleColorValueProvider : IFilterValueProvider<Color>
    {
        public IEnumerable<Color> GetFilterValues(SearchCriteria searchCriteria)
        {
            // Only the first color value from the category is read.
            if (VehicleSearchFilterCategory.GetColorFilterValues(searchCriteria)?.FirstOrDefault() is not { } genderValue ||
                genderValue.Colors == null)
            {
                return Enumerable.Empty<Color>();
            }

            return genderValue.Colors;
        }
    }
}
