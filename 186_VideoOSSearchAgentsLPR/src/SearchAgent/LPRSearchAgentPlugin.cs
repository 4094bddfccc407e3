/*
 * Builds a license-plate search agent from an injected data provider and a factory for its result
 * provider. The constructor queries the data provider for countries, match lists and five kinds of
 * vehicle property values, and wraps each set in a filter keyed by new Guids. It then passes all
 * seven filters to the factory to get the result provider. Init later assembles the visible filter
 * category, and CreateSearchDefinition pairs each search scope with the shared result provider and
 * result creator. The match-list dictionary is static, so each new instance replaces the lists
 * that decide visibility for all instances.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using VideoOS.LPR.Common.Communication;
using VideoOS.Platform;
using VideoOS.Platform.Proxy.Alarm;
using VideoOS.Platform.Search;
using VideoOS.Platform.UI.Controls;
using VideoOS.SearchAgents.LPR.Properties;
using VideoOS.SearchAgents.LPR.SearchFilters;

namespace VideoOS.SearchAgents.LPR.SearchAgent
{
  public class LPRSearchAgentPlugin : SearchAgentPlugin
  {
    #region Private fields

    /// <summary>
    /// Guards Init so the category is built only once; Close clears it, so a later Init builds a
    /// new category.
    /// </summary>
    private bool _initialized;
    private readonly ILPRDataProvider _lprDataProvider;
    private readonly Common.SearchAgents.ISearchResultProvider<EventLine> _lprProvider;
    private readonly SearchResultDataCreator _resultDataCreator;

    #endregion

    #region Properties
    public override Guid Id { get; protected set; } = new Guid("F1802236-DA43-4222-A056-501209379802");
    public override string Name { get; protected set; } = "LPRAgent";
    public override SearchFilterCategory SearchFilterCategory { get; protected set; }
    public LicensePlateCountriesFilter LicensePlateCountriesFilter { get; set; }
    /// <summary>
    /// Static and empty at start, so IsLicensePlateMatchListsFilterVisible stays false until some
    /// constructor runs FillLicensePlateMatchLists.
    /// </summary>
    private static IReadOnlyDictionary<Guid, ListModel> _licensePlateMatchLists = new ReadOnlyDictionary<Guid, ListModel>(new Dictionary<Guid, ListModel>());
    /// <summary>
    /// Needs at least two lists; with one list or none, Init leaves the match-list filter out of
    /// the category.
    /// </summary>
    public static bool IsLicensePlateMatchListsFilterVisible => _licensePlateMatchLists.Count > 1;
    public LicensePlateMatchListsFilter LicensePlateMatchListsFilter { get; set; }
    public LicensePlateVehiclePropertyTypeFilter LicensePlateVehiclePropertyTypeFilter { get; set; }
    public LicensePlateVehiclePropertyMakeFilter LicensePlateVehiclePropertyMakeFilter { get; set; }
    public LicensePlateVehiclePropertyModelFilter LicensePlateVehiclePropertyModelFilter { get; set; }
    public LicensePlateVehiclePropertyColorFilter LicensePlateVehiclePropertyColorFilter { get; set; }
    public LicensePlateVehiclePropertySideFilter LicensePlateVehiclePropertySideFilter { get; set; }

    #endregion

    #region Constructor

    /// <summary>
    /// Both arguments must be non-null. The data provider is queried synchronously here, once for
    /// each filter source.
    /// </summary>
    public LPRSearchAgentPlugin(ILPRDataProvider lprDataProvider,
      Func<IEnumerable<SearchFilter>, Common.SearchAgents.ISearchResultProvider<EventLine>> lprProviderFactory)
    {
      if (lprDataProvider == null)
      {
        throw new ArgumentNullException(nameof(lprDataProvider));
      }

      _lprDataProvider = lprDataProvider;

      if (lprProviderFactory == null)
      {
        throw new ArgumentNullException(nameof(lprProviderFactory));
      }

      _resultDataCreator = new SearchResultDataCreator(new Common.SearchAgents.SearchResultTimeUpdater());
      var countryData = GetLicensePlateCountries();
      LicensePlateCountriesFilter = new LicensePlateCountriesFilter(countryData);
      // Must run before the next line, because the match-list filter is built from the static
      // dictionary this fills.
      FillLicensePlateMatchLists();
      LicensePlateMatchListsFilter = new LicensePlateMatchListsFilter(_licensePlateMatchLists);
      var vehiclePropertyTypes = GetVehiclePropertyTypes();
      LicensePlateVehiclePropertyTypeFilter = new LicensePlateVehiclePropertyTypeFilter(vehiclePropertyTypes);
      var vehiclePropertyMakes = GetVehiclePropertyMakes();
      LicensePlateVehiclePropertyMakeFilter = new LicensePlateVehiclePropertyMakeFilter(vehiclePropertyMakes);
      var vehiclePropertyModels = GetVehiclePropertyModels();
      LicensePlateVehiclePropertyModelFilter = new LicensePlateVehiclePropertyModelFilter(vehiclePropertyModels);
      var vehiclePropertyColors = GetVehiclePropertyColors();
      LicensePlateVehiclePropertyColorFilter = new LicensePlateVehiclePropertyColorFilter(vehiclePropertyColors);
      var vehiclePropertySides = GetVehiclePropertySides();
      LicensePlateVehiclePropertySideFilter = new LicensePlateVehiclePropertySideFilter(vehiclePropertySides);

      // The factory always receives all seven filters, including the match-list filter that Init
      // may hide from the category.
      _lprProvider = lprProviderFactory(new List<SearchFilter>
      {
        LicensePlateCountriesFilter,
        LicensePlateMatchListsFilter,
        LicensePlateVehiclePropertyTypeFilter,
        LicensePlateVehiclePropertyMakeFilter,
        LicensePlateVehiclePropertyModelFilter,
        LicensePlateVehiclePropertyColorFilter,
        LicensePlateVehiclePropertySideFilter
      });

    }

    #endregion

    #region Override methods

    /// <summary>
    /// Every definition shares this instance's one result provider and one result creator.
    /// </summary>
    public override SearchDefinition CreateSearchDefinition(SearchScope searchScope)
    {
      return new LPRAgentSearchDefinition(searchScope, _lprProvider, _resultDataCreator);
    }

    public override void Init()
    {
      if (!_initialized)
      {
        // The list order sets the category's filter order: countries first, then match lists when
        // visible, then the five vehicle property filters.
        var searchFilters = new List<SearchFilter>()
        {
          LicensePlateCountriesFilter
        };

        if (IsLicensePlateMatchListsFilterVisible)
        {
          searchFilters.Add(LicensePlateMatchListsFilter);
        }

        searchFilters.Add(LicensePlateVehiclePropertyTypeFilter);
        searchFilters.Add(LicensePlateVehiclePropertyMakeFilter);
        searchFilters.Add(LicensePlateVehiclePropertyModelFilter);
        searchFilters.Add(LicensePlateVehiclePropertyColorFilter);
        searchFilters.Add(LicensePlateVehiclePropertySideFilter);

        var vehicleSearchFilterCategoryIcon = new VideoOSIconBuiltInSource()
        {
          Icon = VideoOSIconBuiltInSource.Icons.Cars, Appearance = VideoOSIconBuiltInSource.Appearances.Pencil
        };

        // The category uses the platform's license-plate standard filter, followed by the filters
        // collected above.
        SearchFilterCategory = new Platform.Search.FilterCategories.VehicleSearchFilterCategory(Strings.LPRSearchFilterCategoryName,
          vehicleSearchFilterCategoryIcon,
          Platform.Search.FilterCategories.VehicleSearchFilterCategory.StandardSearchFilters.LicensePlate,
          searchFilters);

        _initialized = true;
      }
    }

    /// <summary>
    /// Only the flag is reset; the filters and the last built category stay as they are.
    /// </summary>
    public override void Close()
    {
      if (_initialized)
      {
        _initialized = false;
      }
    }

    #endregion

    #region Helpers

    /// <summary>
    /// Maps each country code through CountryNameProvider to a localized name and a code, then
    /// sorts ordinally by ReversedCountryCode.
    /// </summary>
    private Dictionary<Guid, LPRCountryData> GetLicensePlateCountries()
    {
      var countryData = _lprDataProvider.GetCountryCodes()
        .Select(x =>
        {
          var resCountryCode = CountryNameProvider.GetCountryName(x, out var localizedCountryName);
          return new LPRCountryData(x, localizedCountryName, resCountryCode);
        })
        .ToList();

      countryData.Sort((x, y) => string.Compare(x.ReversedCountryCode, y.ReversedCountryCode, StringComparison.Ordinal));

      // Keys are new Guids on every call, so the same country gets a different key in each plugin
      // instance.
      return countryData.ToDictionary(x => Guid.NewGuid(), x => x);
    }

    private void FillLicensePlateMatchLists()
    {
      var licensePlateMatchLists = _lprDataProvider.GetLicensePlateListsParams().ToList();
      // Ordinal comparison puts uppercase before lowercase; for example, "Zeta" sorts before
      // "alpha".
      licensePlateMatchLists.Sort((x, y) => string.Compare(x.ListName, y.ListName, StringComparison.Ordinal));
      _licensePlateMatchLists = licensePlateMatchLists.ToDictionary(x => Guid.NewGuid(), x => x);
    }

    /// <summary>
    /// This helper and the four below it keep the provider's order without sorting. Because the
    /// keys are new Guids, duplicate values are kept as separate entries instead of failing
    /// ToDictionary.
    /// </summary>
    private Dictionary<Guid, string> GetVehiclePropertyTypes()
    {
      return _lprDataProvider.GetVehiclePropertyTypes().ToDictionary(x => Guid.NewGuid(), x => x);
    }

    private Dictionary<Guid, string> GetVehiclePropertyMakes()
    {
      return _lprDataProvider.GetVehiclePropertyMakes().ToDictionary(x => Guid.NewGuid(), x => x);
    }

    private Dictionary<Guid, string> GetVehiclePropertyModels()
    {
      return _lprDataProvider.GetVehiclePropertyModels().ToDictionary(x => Guid.NewGuid(), x => x);
    }

    private Dictionary<Guid, string> GetVehiclePropertyColors()
    {
      return _lprDataProvider.GetVehiclePropertyColors().ToDictionary(x => Guid.NewGuid(), x => x);
    }

    private Dictionary<Guid, string> GetVehiclePropertySides()
    {
      var vehiclePropertySides = _lprDataProvider.GetVehiclePropertySides();
        
      return vehiclePropertySides.ToDictionary(x => Guid.NewGuid(), x => x);
    }

    #endregion
  }
}
