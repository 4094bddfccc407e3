/*
 * Converts the genders picked in the person category's gender filter into their enum member names,
 * yielding nothing when there is no gender value or list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Platform.Search;
using VideoOS.Platform.Search.FilterCategories;
using VideoOS.Platform.Search.FilterValues.Standard;

namespace VideoOS.MetadataSearch.Plugin.Search.FilterValueProviders
{
    class GenderValueProvider : IFilterValueProvider<string>
    {
        public IEnumerable<string> GetFilterValues(SearchCriteria searchCriteria)
        {
            if (PersonSearchFilterCategory.GetGenderFilterValues(searchCriteria)?.FirstOrDefault() is not { } genderValue ||
                genderValue.Genders == null)
            {
                return Enumerable.Empty<string>();
            }

            // Enum.GetName gives null for a number with no named member, so such an entry comes
            // through as null.
            return genderValue.Genders.Select(v => Enum.GetName(typeof(PersonGenderFilterValue.Gender), v));
        }
    }
}
