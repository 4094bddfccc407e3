/*
 * Search agent for the Vehicles category. The constructor finds that category in the configuration
 * and builds an ID generator from the agent's `Id`. It then turns each filter the category returns
 * from `GetEnabledFilters` into a filter definition. For most filters it also creates a UI search
 * filter. Those UI filters, together with the category's built-in vehicle filters, make up the
 * `SearchFilterCategory`. `CreateSearchDefinition` pairs each search scope with a predicate
 * definition over the filter definitions built once here.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using VideoOS.MetadataSearch.Common;
using VideoOS.MetadataSearch.Plugin.Configuration;
using VideoOS.MetadataSearch.Plugin.Resources;
using VideoOS.MetadataSearch.Plugin.Search.ColorHandling;
using VideoOS.MetadataSearch.Plugin.Search.FilterDefinitions;
using VideoOS.MetadataSearch.Plugin.Search.Filters;
using VideoOS.MetadataSearch.Plugin.Search.FilterValueProviders;
using VideoOS.MetadataSearch.Plugin.Search.PredicateFactories;
using VideoOS.Platform.Search;
using VideoOS.Platform.Search.FilterCategories;
using System.Windows.Media;

namespace VideoOS.MetadataSearch.Plugin.SearchAgent
{
    [ExcludeFromCodeCoverage]
    sealed class VehicleSearchAgentPlugin : SearchAgentPlugin
    {
        readonly MetadataCategory _category;
        readonly IMetadataSearchConfiguration _configuration;
        /// <summary>
        /// UI search filters created by `InitializeFilters`; vehicle color and license plate add no
        /// entry here.
        /// </summary>
        readonly IList<SearchFilter> _customSearchFilters = new List<SearchFilter>();
        /// <summary>
        /// One definition per recognized filter, mapping a metadata property name to a value
        /// provider and a predicate factory.
        /// </summary>
        readonly IList<IFilterDefinition> _filterDefinitions = new List<IFilterDefinition>();
        readonly IIdGenerator _idGenerator;

        public override SearchFilterCategory SearchFilterCategory { get; protected set; }

        /// <summary>
        /// The initializer runs before the constructor body, so `new IdGenerator(Id)` receives the
        /// Vehicles category ID.
        /// </summary>
        public override Guid Id { get; protected set; } = Common.Categories.Vehicles;

        public override string Name { get; protected set; } = "VehicleSearchAgentPlugin";

        public VehicleSearchAgentPlugin(IMetadataSearchConfiguration configuration)
        {
            _configuration = configuration ?? throw new System.ArgumentNullException(nameof(configuration));
            // `First` throws `InvalidOperationException` if the configuration has no Vehicles
            // category. `SearchAgentFactory` only creates this agent after seeing a visible
            // category with that ID.
            _category = _configuration.Categories.First(x => x.ID == Common.Categories.Vehicles);
            _idGenerator = new IdGenerator(Id);

            // Must run before `SearchFilterCategory` is created, because the
            // `_customSearchFilters` list handed over there is filled by this call.
            InitializeFilters();

            SearchFilterCategory = new VehicleSearchFilterCategory(
                "VehicleSearchFilterCategory",
                (System.Drawing.Icon)null,
                _category.GetBuiltInVehicleFilters(),
                _customSearchFilters);
        }

        /// <summary>
        /// Every search definition shares this agent's `_configuration`, `_idGenerator` and
        /// `_filterDefinitions`; only the scope and the `SearchPredicateDefinition` wrapper are new
        /// per call.
        /// </summary>
        public override SearchDefinition CreateSearchDefinition(SearchScope searchScope)
        {
            return new MetadataSearchDefinition(searchScope, _configuration, 
                new SearchPredicateDefinition(_category, _filterDefinitions), _idGenerator);
        }

        /// <summary>
        /// Chooses the branch by filter ID; filters with an unrecognized ID are skipped. A repeated
        /// ID adds its definition again. Each branch uses the first property name, so a filter with
        /// no property names makes `First()` throw and aborts construction.
        /// </summary>
        void InitializeFilters()
        {
            foreach (var filter in _category.GetEnabledFilters())
            {
                if (filter.ID.Equals(Common.Filters.VehicleColor))
                {
                    // Values are `Color`s. The predicate factory resolves them through color
                    // buckets built from
                    // `VehicleSearchFilterCategory.VehicleColorSearchFilterColors`, the same color
                    // list the filter category uses.
                    var filterDefinition = new ListSelectionFilterDefinition<Color>(
                        filter.PropertyNames.First(),
                        new VehicleColorValueProvider(),
                        new ColorSearchPredicateFactory(new ColorBucketResolver(ColorBuckets.GetColorBuckets(VehicleSearchFilterCategory.VehicleColorSearchFilterColors))));

                    _filterDefinitions.Add(filterDefinition);
                }
                else if (filter.ID.Equals(Common.Filters.LicensePlate))
                {
                    // License plate text is matched by partial match; the value provider is
                    // created without a search filter from this class.
                    var filterDefinition = new TextFilterDefinition(
                        filter.PropertyNames.First(),
                        new LicensePlateValueProvider(),
                        new PartialMatchSearchPredicateFactory());

                    _filterDefinitions.Add(filterDefinition);
                }
                else if (filter.ID.Equals(Common.Filters.Speed))
                {
                    // Speed slider covering 0 to 250 in steps of 1, with the whole span selected
                    // at first. Its label is the speed filter name formatted into the
                    // kilometre-per-hour unit format for the current UI culture.
                    var speedFilter = new RangeSearchFilter(
                        Common.Filters.Speed,
                        string.Format(CultureInfo.CurrentUICulture, Strings.KilometerPerHourUnitFormat, Common.Resources.Strings.VehicleSpeedSearchFilterName),
                        new Platform.Search.FilterConfigurations.RangeSliderFilterConfiguration
                        {
                            Minimum = 0,
                            Maximum = 250,
                            StepSize = 1,
                            RangeMin = 0,
                            RangeMax = 250
                        },
                        false);

                    var valueProvider = new RangeFilterValueProvider(speedFilter, 1);

                    var filterDefinition = new RangeFilterDefinition(
                        filter.PropertyNames.First(),
                        valueProvider,
                        new RangeSearchPredicateFactory());

                    // The same speed filter object goes into the UI list and, through its value
                    // provider, backs the filter definition. What the user sets on the slider is
                    // therefore what the definition reads.
                    _customSearchFilters.Add(speedFilter);
                    _filterDefinitions.Add(filterDefinition);
                }
                else if (filter.ID.Equals(Common.Filters.VehicleType))
                {
                    // Each vehicle type maps its GUID to a display name from
                    // `VehicleTypes.GetValue` and a fixed value string such as "Car". The value
                    // string is what the selection value provider works with, and it is matched by
                    // full match.
                    var vehicleTypeFilter = new ListSelectionSearchFilter(
                        Common.Filters.VehicleType,
                        Common.Resources.Strings.VehicleTypeSearchFilterName,
                        new Dictionary<Guid, (string DisplayName, string Value)>
                        {
                            {VehicleTypes.Bus, (VehicleTypes.GetValue(VehicleTypes.Bus), "Bus")},
                            {VehicleTypes.Car, (VehicleTypes.GetValue(VehicleTypes.Car), "Car")},
                            {VehicleTypes.Truck, (VehicleTypes.GetValue(VehicleTypes.Truck), "Truck")},
                            {VehicleTypes.Bicycle, (VehicleTypes.GetValue(VehicleTypes.Bicycle), "Bicycle")},
                            {VehicleTypes.Motorcycle, (VehicleTypes.GetValue(VehicleTypes.Motorcycle), "Motorcycle") },
                            {VehicleTypes.Bike, (VehicleTypes.GetValue(VehicleTypes.Bike), "Bike") }
                        });

                    var valueProvider = new ListSelectionValueProvider(vehicleTypeFilter);

                    var filterDefinition = new ListSelectionFilterDefinition<string>(
                        filter.PropertyNames.First(),
                        valueProvider,
                        new FullMatchSearchPredicateFactory());

                    _customSearchFilters.Add(vehicleTypeFilter);
                    _filterDefinitions.Add(filterDefinition);
                }
                else if (filter.ID.Equals(Common.Filters.VehicleModel))
                {
                    // Free-text filters for model, brand, country code and issuing entity all
                    // follow this pattern. The filter is created with its ID and localized name,
                    // wrapped in a value provider, matched by partial match, and added to both
                    // lists.
                    var searchFilter = new FreeTextSearchFilter()
                    {
                        Id = Common.Filters.VehicleModel,
                        Name = Common.Resources.Strings.VehicleModelFilterName
                    };

                    var valueProvider = new FreeTextValueProvider(searchFilter);

                    var filterDefinition = new TextFilterDefinition(
                        filter.PropertyNames.First(),
                        valueProvider,
                        new PartialMatchSearchPredicateFactory());

                    _customSearchFilters.Add(searchFilter);
                    _filterDefinitions.Add(filterDefinition);
                }
                else if (filter.ID.Equals(Common.Filters.VehicleBrand))
                {
                    // Brand uses the same free-text, partial-match setup as model.
                    var searchFilter = new FreeTextSearchFilter()
                    {
                        Id = Common.Filters.VehicleBrand,
                        Name = Common.Resources.Strings.VehicleBrandFilterName
                    };

                    var valueProvider = new FreeTextValueProvider(searchFilter);

                    var filterDefinition = new TextFilterDefinition(
                        filter.PropertyNames.First(),
                        valueProvider,
                        new PartialMatchSearchPredicateFactory());

                    _customSearchFilters.Add(searchFilter);
                    _filterDefinitions.Add(filterDefinition);
                }
                else if (filter.ID.Equals(Common.Filters.LicensePlateCountryCode))
                {
                    // Country code uses the same free-text, partial-match setup.
                    var searchFilter = new FreeTextSearchFilter()
                    {
                        Id = Common.Filters.LicensePlateCountryCode,
                        Name = Common.Resources.Strings.LicensePlateCountryCodeFilterName
                    };

                    var valueProvider = new FreeTextValueProvider(searchFilter);

                    var filterDefinition = new TextFilterDefinition(
                        filter.PropertyNames.First(),
                        valueProvider,
                        new PartialMatchSearchPredicateFactory());

                    _customSearchFilters.Add(searchFilter);
                    _filterDefinitions.Add(filterDefinition);
                }
                else if (filter.ID.Equals(Common.Filters.LicensePlateIssuingEntity))
                {
                    // Issuing entity uses the same free-text, partial-match setup.
                    var searchFilter = new FreeTextSearchFilter()
                    {
                        Id = Common.Filters.LicensePlateIssuingEntity,
                        Name = Common.Resources.Strings.LicensePlateIssuingEntityFilterName
                    };

                    var valueProvider = new FreeTextValueProvider(searchFilter);

                    var filterDefinition = new TextFilterDefinition(
                        filter.PropertyNames.First(),
                        valueProvider,
                        new PartialMatchSearchPredicateFactory());

                    _customSearchFilters.Add(searchFilter);
                    _filterDefinitions.Add(filterDefinition);
                }
                else if (filter.ID.Equals(Common.Filters.LicensePlateType))
                {
                    // Plate types are keyed by fixed GUIDs defined inline, each paired with a
                    // localized display name and a value string such as "Police". Values are
                    // matched by full match, as with vehicle type.
                    var searchFilter = new ListSelectionSearchFilter(
                        Common.Filters.LicensePlateType,
                        Common.Resources.Strings.LicensePlateTypeFilterName,
                        new Dictionary<Guid, (string DisplayName, string Value)>
                        {
                            { new Guid("{F62BF630-4FD9-4FAA-9858-E48AC158EE18}"), (Common.Resources.Strings.NormalPlateTypeFilterItem, "Normal") },
                            { new Guid("{7AD90605-BB00-4D8B-98FC-6CF9D3355D99}"), (Common.Resources.Strings.PolicePlateTypeFilterItem, "Police") },
                            { new Guid("{B00006C8-BEC0-464B-8FD5-8EEC9351BEB3}"), (Common.Resources.Strings.DiplomatPlateTypeFilterItem, "Diplomat") },
                            { new Guid("{7910D836-F873-411E-B926-91F6A473DDF8}"), (Common.Resources.Strings.TemporaryPlateTypeFilterItem, "Temporary") }
                        });

                    var valueProvider = new ListSelectionValueProvider(searchFilter);

                    var filterDefinition = new ListSelectionFilterDefinition<string>(
                        filter.PropertyNames.First(),
                        valueProvider,
                        new FullMatchSearchPredicateFactory());

                    _customSearchFilters.Add(searchFilter);
                    _filterDefinitions.Add(filterDefinition);
                }
            }
        }
    }
}
