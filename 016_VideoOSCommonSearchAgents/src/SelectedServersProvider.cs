/*
 * Works out which management servers a search covers by reading the servers filter's value from
 * the search criteria and mapping the selected ids to that filter's server items.
 */
using System.Collections.Generic;
using System.Linq;
using VideoOS.Common.SearchAgents.SearchFilters;
using VideoOS.Platform.Search;
using VideoOS.Platform.Search.FilterValues;

namespace VideoOS.Common.SearchAgents
{
    public class SelectedServersProvider : ISelectedServersProvider
    {
        private readonly ServersSearchFilter _serversAlarmsSearchFilter;

        public SelectedServersProvider(ServersSearchFilter serversAlarmsSearchFilter)
        {
            _serversAlarmsSearchFilter = serversAlarmsSearchFilter;
        }

        public IEnumerable<ManagementServerSettings> Get(SearchCriteria searchCriteria)
        {
            var severFilterValuesEnumerable = searchCriteria.GetFilterValues(_serversAlarmsSearchFilter);
            var selectionFilterValue = severFilterValuesEnumerable.OfType<SelectionFilterValue>().FirstOrDefault();
            // If there is no servers filter value, or nothing is selected in it, every known
            // server is returned.
            if (selectionFilterValue == null || !selectionFilterValue.SelectedIds.Any())
            {
                return _serversAlarmsSearchFilter.SearchItems.Values.ToList();
            }

            // Keeps the order of selection; an id missing from SearchItems makes the dictionary
            // indexer throw KeyNotFoundException.
            var foundServers = selectionFilterValue.SelectedIds.Select(x => _serversAlarmsSearchFilter.SearchItems[x]).ToList();
            return foundServers;
        }
    }
}
