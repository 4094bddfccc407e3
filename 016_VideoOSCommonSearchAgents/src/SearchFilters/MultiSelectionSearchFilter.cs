/*
 * Base for search filters whose value is a set of selected ids. Subclasses supply a Guid-keyed
 * dictionary of items and a display string for each item, and the filter turns them into a
 * selectable list. Resetting a value clears its selection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Common.SearchAgents.Properties;
using VideoOS.Platform.Search;
using VideoOS.Platform.Search.FilterConfigurations;
using VideoOS.Platform.Search.FilterValues;

namespace VideoOS.Common.SearchAgents.SearchFilters
{
    public abstract class MultiSelectionSearchFilter<T> : SearchFilter<SelectionFilterValue>
    {
        protected MultiSelectionSearchFilter()
        {
           // Starts empty, so the list has no entries until a subclass assigns SearchItems.
           SearchItems = new Dictionary<Guid, T>();
        }

        public IReadOnlyDictionary<Guid, T> SearchItems { get; protected set; }

        protected abstract string GetSearchItemStringValue(T searchItem);

        public override FilterConfigurationBase GetFilterConfiguration()
        {
            var listSelectionFilterConfiguration = new ListSelectionFilterConfiguration();
            foreach (var searchItem in SearchItems)
            {
                // Each dictionary key becomes the list entry's id, so ids later chosen in a
                // SelectionFilterValue can be looked up in SearchItems again.
                listSelectionFilterConfiguration.Items.Add(searchItem.Key, GetSearchItemStringValue(searchItem.Value));
            }

            return listSelectionFilterConfiguration;
        }

        public override void ResetValue(FilterValueBase value)
        {
            var selectionFilterValue = value as SelectionFilterValue;
            // A null value or another filter value type fails this test and throws
            // ArgumentException before the selection is touched.
            if (!(value is SelectionFilterValue))
            {
                throw new ArgumentException(
                    string.Format(Messages.FilterValueDoesNotMatchExpectedType, typeof(SelectionFilterValue).Name), nameof(value));
            }

            selectionFilterValue.SetSelectedIds(Enumerable.Empty<Guid>());
        }
    }
}
