/*
 * Defines a numeric range filter whose configuration supplies both the slider settings and the
 * default bounds. New and reset values span Config.Minimum to Config.Maximum. A flag decides
 * whether such a full-range value still takes part in the search.
 */
using System;
using VideoOS.Platform.Search;
using VideoOS.Platform.Search.FilterConfigurations;
using VideoOS.Platform.Search.FilterValues;

namespace VideoOS.MetadataSearch.Plugin.Search.Filters
{
    internal class RangeSearchFilter : SearchFilter
    {
        private readonly bool _shouldSearchWithDefaults;

        public RangeSliderFilterConfiguration Config { get; }

        public RangeSearchFilter(Guid id, string name, RangeSliderFilterConfiguration config, bool shouldSearchWithDefaults)
        {
            if (id == Guid.Empty)
            {
                throw new ArgumentException("Id cannot be empty GUID", nameof(id));
            }

            Id = id;
            Name = name ?? throw new ArgumentNullException(nameof(name));
            Config = config ?? throw new ArgumentNullException(nameof(config));
            _shouldSearchWithDefaults = shouldSearchWithDefaults;
        }

        public override FilterValueBase CreateValue()
        {
            // With a configuration from 0 to 100, a new value starts at Low 0 and High 100.
            return new DoubleRangeFilterValue
            {
                Low = Config.Minimum,
                High = Config.Maximum
            };
        }

        public override FilterConfigurationBase GetFilterConfiguration()
        {
            return Config;
        }

        public override void ResetValue(FilterValueBase value)
        {
            // Any value that is not a DoubleRangeFilterValue throws InvalidCastException.
            var rangeValue = (DoubleRangeFilterValue)value;
            rangeValue.Low = Config.Minimum;
            rangeValue.High = Config.Maximum;
        }
        
        public override bool IsEmptyValue(FilterValueBase value)
        {
            // If the search should be performed with defaults, never treat the filter as empty
            if (_shouldSearchWithDefaults)
            {
                return false;
            }
            
            // Without the flag, the base class decides what counts as empty.
            return base.IsEmptyValue(value);
        }
    }
}
