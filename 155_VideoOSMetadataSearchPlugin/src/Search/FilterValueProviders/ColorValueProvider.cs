/*
 * Reads the selection made in the given color filter and maps each selected item id to its Color
 * through that same filter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using VideoOS.Platform.Search;
using VideoOS.Platform.Search.FilterValues;
using VideoOS.Platform.Search.SearchFilters;

namespace VideoOS.MetadataSearch.Plugin.Search.FilterValueProviders
{
    class ColorValueProvider : IFilterValueProvider<Color>
    {
        readonly ColorSearchFilter _filter;

        public ColorValueProvider(ColorSearchFilter filter)
        {
            _filter = filter ?? throw new ArgumentNullException(nameof(filter));
        }

        public IEnumerable<Color> GetFilterValues(SearchCriteria searchCriteria)
        {
            // A null criteria, no value for this filter, or a null id list all give an empty
            // sequence instead of an exception.
            if (searchCriteria?.GetFilterValues<SelectionFilterValue>(_filter)?.FirstOrDefault() is not { } selectionFilterValue ||
                selectionFilterValue.SelectedIds == null)
            {
                return Enumerable.Empty<Color>();
            }

            // The mapping is lazy, so GetItemValue runs only when the caller enumerates the
            // result.
            return selectionFilterValue.SelectedIds.Select(x => _filter.GetItemValue(x));
        }
    }
}
