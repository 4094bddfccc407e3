/*
 * Runs an LPR event search for the search agent. Get combines an event-type filter, the time
 * range, the cameras, an optional license plate text and one filter per configured search filter
 * into a CompositeFilter. It sends that filter through the server communication, blocks until
 * every returned task finishes, and flattens their event lines into one array. AddCriteria picks
 * the filter kind from the runtime type of each SearchFilter. The Create helpers translate the
 * selected UI item keys into vehicle property keys or make/model pairs by way of the constant
 * tables.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using VideoOS.EventServer.Communication.AlarmClient;
using VideoOS.LPR.Common.Communication;
using VideoOS.LPR.Common.Communication.Info;
using VideoOS.Platform;
using VideoOS.Platform.Proxy.Alarm;
using VideoOS.Platform.Search;
using VideoOS.Platform.Search.FilterCategories;
using VideoOS.Platform.Search.FilterValues;
using VideoOS.Platform.Search.FilterValues.Standard;
using VideoOS.SearchAgents.LPR.SearchFilters;
using static VideoOS.LPR.Common.VehicleProperties.Constants;

namespace VideoOS.SearchAgents.LPR.SearchAgent
{
    public class LPRProvider : Common.SearchAgents.ISearchResultProvider<EventLine>
    {
        /// <summary>
        /// Property names handed to VehiclePropertyFilter, one for each vehicle property category.
        /// </summary>
        public const string LabelVehicleType = "VehicleType";
        public const string LabelVehicleMake = "VehicleMake";
        public const string LabelVehicleModel = "VehicleModel";
        public const string LabelVehicleColor = "VehicleColor";
        public const string LabelVehicleSide = "VehicleSide";

        private readonly ServerCommunication _serverCommunication;
        /// <summary>
        /// Enumerated on each Get call to add one criterion per filter.
        /// </summary>
        private readonly IEnumerable<SearchFilter> _searchFilters;

        public LPRProvider(ServerCommunication serverCommunication, IEnumerable<SearchFilter> searchFilters)
        {
            _serverCommunication = serverCommunication;
            _searchFilters = searchFilters;
        }

        public EventLine[] Get(Common.SearchAgents.ManagementServerSettings server, SearchCriteria searchCriteria,
            DateTime from,
            DateTime to, IEnumerable<Item> cameras)
        {
            // The event type, time range and camera filters are added on every search, whatever
            // the criteria.
            var cf = new CompositeFilter();
            cf.Add(new LPREventFilter());
            cf.Add(new TimeFilter(from, to));
            cf.Add(new CamerasFilter(cameras.ToList()));

            //search field
            var licensePlateFilterValue =
                VehicleSearchFilterCategory.GetLicensePlateFilterValue(searchCriteria).FirstOrDefault(lp =>
                    !string.IsNullOrEmpty(lp.LicensePlate));
            // Only the first license plate value with non-empty text is used and any others are
            // ignored. If there is none, the search is not narrowed by plate.
            if (licensePlateFilterValue != null)
            {
                cf.Add(new ValueFilter(licensePlateFilterValue.LicensePlate));
            }

            // Each configured filter adds at most one filter. Most add one even when nothing is
            // selected; only the model filter is skipped on an empty selection.
            foreach (var searchFilter in _searchFilters)
            {
                AddCriteria(cf, searchCriteria, searchFilter);
            }

            var order = new SearchOrders
            {
                Orders = new[]
                {
                    new SearchOrder
                    {
                        Direction = Direction.Descending,
                        Target = "Type"
                    }
                }
            };
            // A fresh SearchId is made for each call. Page 0 with PageSize int.MaxValue asks for
            // all matches in a single page.
            var searchInfo = new SearchInfo
            {
                SearchId = Guid.NewGuid(),
                SearchGroup = cf.Group,
                SearchOrders = order,
                Page = 0,
                PageSize = int.MaxValue
            };

            // The call returns a sequence of tasks. ToArray materializes it once, so the same
            // tasks are both waited on and read.
            var tasks = _serverCommunication.SearchLPREventsAsync(searchInfo, null).ToArray();

            // Blocks the caller. If any task faults, WaitAll throws an AggregateException and no
            // results are returned.
            Task.WaitAll(tasks);
            // Each task's result carries its own Result collection of event lines, and these are
            // concatenated in task order.
            return tasks.SelectMany(x => x.Result.Result).ToArray();
        }

        private static void AddCriteria(CompositeFilter compositeFilter,
            SearchCriteria searchCriteria, SearchFilter searchFilter)
        {
            // Selected ids from every SelectionFilterValue for this filter become strings, so the
            // branches below can compare them with SearchItems keys through ToString.
            var filterValue = searchCriteria.GetFilterValues<SelectionFilterValue>(searchFilter);
            List<string> selectedFilters = filterValue.SelectMany(text => text.SelectedIds.Select(x => x.ToString())).ToList();

            if (searchFilter is LicensePlateCountriesFilter)
            {
                // Keeps the search items whose keys were selected and passes on their country
                // codes.
                var licensePlateCountryFilter = new CountryCodesFilter(
                    (searchFilter as LicensePlateCountriesFilter).SearchItems.Where(sa =>
                        selectedFilters.Contains(sa.Key.ToString())).Select(x => x.Value.CountryCode).ToList());
                compositeFilter.Add(licensePlateCountryFilter);
            }
            else if (searchFilter is LicensePlateMatchListsFilter)
            {
                // Uses the same key matching, passing on the selected match list names.
                var licensePlateCountryFilter = new MatchListsFilter(
                    (searchFilter as LicensePlateMatchListsFilter).SearchItems.Where(sa =>
                        selectedFilters.Contains(sa.Key.ToString())).Select(x => x.Value.ListName).ToList());
                compositeFilter.Add(licensePlateCountryFilter);
            }
            else if (searchFilter is LicensePlateVehiclePropertyTypeFilter vehiclePropertyTypeFilter)
            {
                VehiclePropertyFilter filter = CreateVehicleTypeFilter(searchFilter, selectedFilters);
                compositeFilter.Add(filter);
            }
            else if (searchFilter is LicensePlateVehiclePropertyMakeFilter vehiclePropertyMakeFilter)
            {
                VehiclePropertyFilter filter = CreateVehicleMakeFilter(searchFilter, selectedFilters);
                compositeFilter.Add(filter);
            }
            else if (searchFilter is LicensePlateVehiclePropertyModelFilter vehiclePropertyModelFilter)
            {
                // Unlike the other property branches, no make-and-model filter is added when
                // nothing is selected.
                if (selectedFilters.Count != 0)
                {
                    VehiclePropertyMakeAndModelFilter filter = CreateVehicleModelWithMakeFilter(searchFilter, selectedFilters);
                    compositeFilter.Add(filter);
                }
            }
            else if (searchFilter is LicensePlateVehiclePropertyColorFilter vehiclePropertyColorFilter)
            {
                VehiclePropertyFilter filter = CreateVehicleColorFilter(searchFilter, selectedFilters);
                compositeFilter.Add(filter);
            }
            else if (searchFilter is LicensePlateVehiclePropertySideFilter vehiclePropertySideFilter)
            {
                VehiclePropertyFilter filter = CreateVehicleSideFilter(searchFilter, selectedFilters);
                compositeFilter.Add(filter);
            }
        }

        private static VehiclePropertyFilter CreateVehicleSideFilter(SearchFilter searchFilter,
            List<string> selectedFilters)
        {
            // Lazy query, evaluated again for each candidate in the Contains check below.
            var searchSideValues = (searchFilter as LicensePlateVehiclePropertySideFilter).SearchItems
                .Where(sa => selectedFilters.Contains(sa.Key.ToString())).Select(x => x.Value);

            // Maps the display values back to their keys in the common and side tables; a value
            // present in both tables yields both keys. The side and color filters pass false as
            // the last argument, while type and make pass true.
            var selectedSide = CommonVehicleProperties.Concat(VehicleSides).Where(x => searchSideValues.Contains(x.Value))
                .Select(x => x.Key)
                .ToList();
            return new VehiclePropertyFilter(LabelVehicleSide, selectedSide, false);
        }

        private static VehiclePropertyFilter CreateVehicleColorFilter(SearchFilter searchFilter,
            List<string> selectedFilters)
        {
            var searchColorValues = (searchFilter as LicensePlateVehiclePropertyColorFilter).SearchItems
                .Where(sa => selectedFilters.Contains(sa.Key.ToString())).Select(x => x.Value);

            var selectedColor = CommonVehicleProperties.Concat(VehicleColors).Where(x => searchColorValues.Contains(x.Value))
                .Select(x => x.Key).ToList();

            return new VehiclePropertyFilter(LabelVehicleColor, selectedColor, false);
        }
        
        private static VehiclePropertyMakeAndModelFilter CreateVehicleModelWithMakeFilter(SearchFilter searchFilter,
            List<string> selectedFilters)
        {            
            // Display values of the selected model items, matched below against entries of the
            // common and model tables.
            var searchModelValues = (searchFilter as LicensePlateVehiclePropertyModelFilter).SearchItems
                .Where(sa => selectedFilters.Contains(sa.Key.ToString())).Select(x => x.Value);            
            var selectedModels = CommonVehicleProperties.Concat(VehicleModels).Where(x => searchModelValues.Contains(x.Value));

            // A set of (make, model) pairs, so duplicate pairs collapse into one.
            var modelWithMakeSet = new HashSet<(string, string)>();
            string[] seperator = { " - " };
            foreach (var av in selectedModels)
            {
                // Example: "Abc Def - Gh Ij" uppercases to "ABC DEF - GH IJ", splits on " - " into
                // two parts and becomes ("ABC_DEF", "GH_IJ").
                var splittedModel = av.Value.ToUpperInvariant().Split(seperator, StringSplitOptions.None).ToList();
                // A value without the separator becomes ("%", value), keeping the value's original
                // casing and spaces.
                if (splittedModel.Count == 1)
                    modelWithMakeSet.Add(("%", av.Value));
                else
                {
                    // With three or more parts, only the first two are used.
                    var make = splittedModel[0].Replace(' ', '_');
                    var model = splittedModel[1].Replace(' ', '_');
                    modelWithMakeSet.Add((make, model));
                }       
            }

            return new VehiclePropertyMakeAndModelFilter(modelWithMakeSet);
        }

        private static VehiclePropertyFilter CreateVehicleMakeFilter(SearchFilter searchFilter,
            List<string> selectedFilters)
        {
            var searchMakeValues = (searchFilter as LicensePlateVehiclePropertyMakeFilter).SearchItems
                .Where(sa => selectedFilters.Contains(sa.Key.ToString())).Select(x => x.Value);

            // Uses the same key lookup as the side filter, against the make table.
            var selectedMakes = CommonVehicleProperties.Concat(VehicleMakes).Where(x => searchMakeValues.Contains(x.Value))
                .Select(x => x.Key).ToList();

            return new VehiclePropertyFilter(LabelVehicleMake, selectedMakes, true);
        }

        private static VehiclePropertyFilter CreateVehicleTypeFilter(SearchFilter searchFilter,
            List<string> selectedFilters)
        {
            var searchTypeValues = (searchFilter as LicensePlateVehiclePropertyTypeFilter).SearchItems
                .Where(sa => selectedFilters.Contains(sa.Key.ToString())).Select(x => x.Value);

            // Uses the same key lookup, against the type table.
            var selectedTypes = CommonVehicleProperties.Concat(VehicleTypes).Where(x => searchTypeValues.Contains(x.Value))
                .Select(x => x.Key).ToList();

            return new VehiclePropertyFilter(LabelVehicleType, selectedTypes, true);
        }
    }
}
