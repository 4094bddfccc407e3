using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using VideoOS.Platform.Search.FilterConfigurations;
using VideoOS.Platform.Search.FilterValues;

namespace VideoOS.Platform.Search.SearchFilters
{
    /// <summary>
    /// A filter that selects among named colors: the user picks names from a list, and each picked
    /// id stands for its <see cref="Color"/>.
    /// </summary>
    public class ColorSearchFilter : SearchFilter
    {
        private readonly Dictionary<Guid, (string name, Color color)> _colors;

        public ColorSearchFilter(Guid id, string name, Dictionary<Guid, (string name, Color color)> colors)
        {
            if (id == Guid.Empty)
            {
                throw new ArgumentException("Id cannot be empty GUID", nameof(id));
            }

            Id = id;
            Name = name ?? throw new ArgumentNullException(nameof(name));
            _colors = colors ?? throw new ArgumentNullException(nameof(colors));
        }

        public override FilterValueBase CreateValue()
        {
            return new SelectionFilterValue();
        }

        public override FilterConfigurationBase GetFilterConfiguration()
        {
            var configuration = new ListSelectionFilterConfiguration();
            foreach (var color in _colors)
            {
                configuration.Items[color.Key] = color.Value.name;
            }
            return configuration;
        }

        public override void ResetValue(FilterValueBase value)
        {
            if (value is SelectionFilterValue selectionFilterValue)
            {
                selectionFilterValue.SetSelectedIds(Enumerable.Empty<Guid>());
            }
            else
            {
                throw new ArgumentException($"Invalid filter value '{value}' received.");
            }
        }

        /// <summary>
        /// Returns the color of a given item id.
        /// </summary>
        /// <exception cref="ArgumentException">Thrown when <paramref name="id"/> is not a known color.</exception>
        public Color GetItemValue(Guid id)
        {
            if (!_colors.TryGetValue(id, out var entry))
            {
                throw new ArgumentException($"Invalid item id '{id}' received.");
            }
            return entry.color;
        }
    }
}
