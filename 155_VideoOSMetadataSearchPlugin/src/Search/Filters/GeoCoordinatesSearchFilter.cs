/*
 * Declares the geo coordinates search filter. It requires a non-empty id, takes its name from the
 * resources, and creates, configures and resets GeoCoordinatesFilterValue instances.
 */
using System;

namespace VideoOS.MetadataSearch.Plugin.Search.Filters
{
    internal class GeoCoordinatesSearchFilter : Platform.Search.SearchFilter
    {
        public GeoCoordinatesSearchFilter(Guid id)
        {
            if (id == Guid.Empty)
            {
                throw new ArgumentException("Id cannot be empty GUID", nameof(id));
            }

            Id = id;
            Name = Common.Resources.Strings.GeoCoordinatesFilterName;
        }

        /// <summary>
        /// New values start reset, so they are not valid until both coordinates are set.
        /// </summary>
        public override Platform.Search.FilterValues.FilterValueBase CreateValue()
        {
            return new GeoCoordinatesFilterValue();
        }

        public override Platform.Search.FilterConfigurations.FilterConfigurationBase GetFilterConfiguration()
        {
            return new GeoCoordinatesFilterConfiguration();
        }

        /// <summary>
        /// Any other value type fails the cast with an InvalidCastException.
        /// </summary>
        public override void ResetValue(Platform.Search.FilterValues.FilterValueBase value)
        {
            ((GeoCoordinatesFilterValue)value).Reset();
        }
    }
}
