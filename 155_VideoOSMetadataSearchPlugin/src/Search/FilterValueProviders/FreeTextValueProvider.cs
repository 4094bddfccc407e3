/*
 * Returns the text entered in the given free-text filter as a one-element sequence, or an empty
 * sequence when the criteria or its value is missing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.MetadataSearch.Plugin.Search.Filters;
using VideoOS.Platform.Search;
using VideoOS.Platform.Search.FilterValues;

namespace VideoOS.MetadataSearch.Plugin.Search.FilterValueProviders
{
    class FreeTextValueProvider : IFilterValueProvider<string>
    {
        private FreeTextSearchFilter _searchFilter;

        public FreeTextValueProvider(FreeTextSearchFilter searchFilter)
        {
            _searchFilter = searchFilter ?? throw new ArgumentNullException(nameof(searchFilter));
        }

        public IEnumerable<string> GetFilterValues(SearchCriteria searchCriteria)
        {
            if (searchCriteria?.GetFilterValues<StringFilterValue>(_searchFilter)?.FirstOrDefault() is not { } stringValue)
            {
                return Enumerable.Empty<string>();
            }

            // The text is not checked, so a reset value with an empty string still yields one
            // element.
            return new[] { stringValue.Text };
        }
    }
}
