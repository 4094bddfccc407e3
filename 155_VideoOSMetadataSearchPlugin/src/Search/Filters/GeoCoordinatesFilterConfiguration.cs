using VideoOS.Platform.Search.FilterConfigurations;

namespace VideoOS.MetadataSearch.Plugin.Search.Filters
{
    /// <summary>
    /// Filter configuration for <see cref="GeoCoordinatesSearchFilter"/>.
    /// </summary>
    class GeoCoordinatesFilterConfiguration : FilterConfigurationBase
    {
        /// <summary>
        /// Constructs a new instance of a GeoCoordinateFilterConfiguration.
        /// </summary>
        public GeoCoordinatesFilterConfiguration()
        {
            //Omit title due to space limitations
            DisplayMode = EditControlDisplayMode.OnlyContent;
        }
    }
}
