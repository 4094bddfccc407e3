/*
 * Expands the ids selected in a list selection filter into the strings each id stands for,
 * flattened into one sequence.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.MetadataSearch.Plugin.Search.Filters;
using VideoOS.Platform.Search;
using VideoOS.Platform.Search.FilterValues;

namespace VideoOS.MetadataSearch.Plugin.Search.FilterValueProviders
{
    class ListSelectionValueProvider : IFilterValueProvider<string>
    {
        readonly ListSelectionSearchFilter _filter;

        public ListSelectionValueProvider(ListSelectionSearchFilter filter)
        {
            _filter = filter ?? throw new ArgumentNullException(nameof(filter));
        }

        public IEnumerable<string> GetFilterValues(SearchCriteria searchCriteria)
        {
            // A missing criteria, value or id list yields an empty sequence.
            if (searchCriteria?.GetFilterValues<SelectionFilterValue>(_filter)?.FirstOrDefault() is not { } selectionFilterValue ||
                selectionFilterValue.SelectedIds == null)
            {
                return Enumerable.Empty<string>();
            }

            // SelectMany lets one id contribute several strings; ids A and B mapping to two
            // strings and one string give three results.
            return selectionFilterValue.SelectedIds.SelectMany(x => _filter.GetItemValues(x));
        }
    }
}
