/*
 * Defines a list selection filter whose items are keyed by GUID, each with a display name and one
 * or more metadata values. The configuration exposes only the display names. The values stay here
 * and are looked up by item id through GetItemValues.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Platform.Search;
using VideoOS.Platform.Search.FilterConfigurations;
using VideoOS.Platform.Search.FilterValues;

namespace VideoOS.MetadataSearch.Plugin.Search.Filters
{
    internal class ListSelectionSearchFilter : SearchFilter
    {
        private readonly Dictionary<Guid, (string, string[])> _items;

        public ListSelectionSearchFilter(Guid id, string name, Dictionary<Guid, (string, string)> items)
        {
            if (id == Guid.Empty)
            {
                throw new ArgumentException("Id cannot be empty GUID", nameof(id));
            }

            Id = id;
            Name = name ?? throw new ArgumentNullException(nameof(name));

            if (items == null)
            {
                throw new ArgumentNullException(nameof(items));
            }
            
            // Each single string is wrapped in a one-element array so both constructors store the
            // same shape; for example, (name, "red") becomes (name, ["red"]).
            _items = new Dictionary<Guid, (string, string[])>();
            foreach (var itemKey in items.Keys)
            {
            	_items.Add(itemKey, (items[itemKey].Item1, new string[] { items[itemKey].Item2 }));
            }
        }
        
        public ListSelectionSearchFilter(Guid id, string name, Dictionary<Guid, (string, string[])> items)
        {
            if (id == Guid.Empty)
            {
                throw new ArgumentException("Id cannot be empty GUID", nameof(id));
            }

            Id = id;
            Name = name ?? throw new ArgumentNullException(nameof(name));
            // The caller's dictionary is kept by reference, so changes the caller makes to it
            // later show up in this filter.
            _items = items ?? throw new ArgumentNullException(nameof(items));
        }

        public override FilterValueBase CreateValue()
        {
            return new SelectionFilterValue();
        }

        public override FilterConfigurationBase GetFilterConfiguration()
        {
            var configuration = new ListSelectionFilterConfiguration();
            foreach (var item in _items)
            {
                configuration.Items[item.Key] = item.Value.Item1;
            }
            
    
            return configuration;
        }

        public override void ResetValue(FilterValueBase value)
        {
            if (value is SelectionFilterValue selectedValue)
            {
                // Resetting means an empty selection. Any other value type throws
                // ArgumentException with the value in the message.
                selectedValue.SetSelectedIds(Enumerable.Empty<Guid>());
            }
            else
            {
                throw new ArgumentException($"Invalid filter value '{value}' received.");
            }
        }
        
        /// <summary>
        /// Returns the metadata values for a given item ID.
        /// </summary>
        /// <exception cref="ArgumentException">Thrown when <paramref name="id"/> is not a known item.</exception>
        public string[] GetItemValues(Guid id)
        {
            if (!_items.TryGetValue(id, out var entry))
            {
                throw new ArgumentException($"Invalid item id '{id}' received.");
            }

            // The stored array itself is returned, so changes made by the caller alter the
            // filter's items.
            return entry.Item2;
        }
    }
}
