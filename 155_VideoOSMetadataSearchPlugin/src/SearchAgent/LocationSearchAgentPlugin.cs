/*
 * Provides the location search category. On construction it takes the Location category from the
 * configuration and builds a geo-coordinate filter, but only if that filter is enabled. It then
 * exposes the filter through an OtherSearchFilterCategory with a light-blue location icon. Each
 * CreateSearchDefinition call wraps the scope, the configuration, a predicate over the collected
 * filter definitions and the id generator in a new MetadataSearchDefinition.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.MetadataSearch.Plugin.Configuration;
using VideoOS.MetadataSearch.Plugin.Search.FilterDefinitions;
using VideoOS.MetadataSearch.Plugin.Search.Filters;
using VideoOS.Platform.Search;
using VideoOS.Platform.Search.FilterCategories;
using VideoOS.Platform.UI.Controls;

namespace VideoOS.MetadataSearch.Plugin.SearchAgent
{
    internal sealed class LocationSearchAgentPlugin : SearchAgentPlugin
    {
        private readonly MetadataCategory _category;

        private readonly IMetadataSearchConfiguration _configuration;
        private readonly IIdGenerator _idGenerator;

        private readonly IList<SearchFilter> _customSearchFilters = new List<SearchFilter>();
        private readonly IList<IFilterDefinition> _filterDefinitions = new List<IFilterDefinition>();

        public LocationSearchAgentPlugin(IMetadataSearchConfiguration configuration)
        {
            _configuration = configuration ?? throw new ArgumentNullException(nameof(configuration));
            // First throws InvalidOperationException if the configuration has no Location
            // category.
            _category = _configuration.Categories.First(x => x.ID == Common.Categories.Location);
            // Property initializers run before the constructor body, so Id already holds the
            // Location Guid when it seeds the generator.
            _idGenerator = new IdGenerator(Id);

            // Filters are built before the category below, so the list handed to it already
            // contains them.
            InitializeFilters();

            VideoOSIconBuiltInSource icon = new VideoOSIconBuiltInSource
            {
                Icon = VideoOSIconBuiltInSource.Icons.SearchLocation,
                Appearance = VideoOSIconBuiltInSource.Appearances.LightBlue
            };

            // The category is given the same list instance that InitializeFilters filled.
            SearchFilterCategory = new OtherSearchFilterCategory(Common.Categories.GetValue(Common.Categories.Location), icon, _customSearchFilters);
        }

        public override Guid Id { get; protected set; } = Common.Categories.Location;
        public override string Name { get; protected set; } = nameof(LocationSearchAgentPlugin);

        public override SearchFilterCategory SearchFilterCategory { get; protected set; }

        public override SearchDefinition CreateSearchDefinition(SearchScope searchScope)
            => new MetadataSearchDefinition(searchScope, _configuration, new SearchPredicateDefinition(_category, _filterDefinitions), _idGenerator);

        private void InitializeFilters()
        {
            // Only the GeoCoordinates filter is recognized. Other enabled filters in this category
            // add nothing to either list.
            foreach (MetadataFilter filterConfiguration in _category.GetEnabledFilters())
            {
                if (filterConfiguration.ID.Equals(Common.Filters.GeoCoordinates))
                {
                    GeoCoordinatesSearchFilter geoCoordinatesSearchFilter = new GeoCoordinatesSearchFilter(Common.Filters.GeoCoordinates);
                    GeoCoordinatesFilterDefinition geoCoordinatesFilterDefinition = new GeoCoordinatesFilterDefinition("Latitude", "Longitude", geoCoordinatesSearchFilter);
                    // The same filter instance goes into both lists, linking what the category
                    // shows to the definition used to build the predicate.
                    _customSearchFilters.Add(geoCoordinatesSearchFilter);
                    _filterDefinitions.Add(geoCoordinatesFilterDefinition);
                }
            }
        }
    }
}
