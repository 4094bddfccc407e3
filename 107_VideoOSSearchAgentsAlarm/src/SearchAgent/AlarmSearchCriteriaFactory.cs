/*
 * Turns the user's value for one search filter into an alarm search criterion, using a creator
 * registered for that filter's type. The priority and state creators are built from the filter
 * instances; the source, ID and owner creators take no arguments. Get returns null when the
 * filter's type has no creator or when the search criteria hold no value for that filter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Platform.Proxy.Alarm;
using VideoOS.Platform.Search;
using VideoOS.SearchAgents.Alarm.SearchUserControl;
using VideoOS.Platform.Search.FilterValues;
using VideoOS.SearchAgents.Alarm.SearchFilters;

namespace VideoOS.SearchAgents.Alarm.SearchAgent
{
    internal class AlarmSearchCriteriaFactory
    {
        private readonly SearchCriteria _searchCriteria;
        private readonly Dictionary<Type, IAlarmSearchCriteriaCreator> _creators =
            new Dictionary<Type, IAlarmSearchCriteriaCreator>();

        public AlarmSearchCriteriaFactory(StateSearchFilter stateSearchFilter,
            PrioritySearchFilter prioritySearchFilter, SearchCriteria searchCriteria)
        {
            _creators.Add(typeof(PrioritySearchFilter), new PrioritySelectionSearchCriteriaCreator(prioritySearchFilter));
            _creators.Add(typeof(StateSearchFilter), new StateSelectionSearchCriteriaCreator(stateSearchFilter));
            _creators.Add(typeof(SourceSearchFilter), new SourceSearchCriteriaCreator());
            _creators.Add(typeof(IDSearchFilter), new IdSearchCriteriaCreator());
            _creators.Add(typeof(OwnerSearchFilter), new OwnerSearchCriteriaCreator());
            _searchCriteria = searchCriteria;
        }

        public AlarmSearchCriteria Get(SearchFilter searchFilter)
        {
            // The match is on the exact runtime type, so a subclass of a registered filter type
            // finds no creator.
            var creator = _creators.FirstOrDefault(x => x.Key == searchFilter.GetType());
            // FirstOrDefault on a dictionary yields the default pair (null key and value) when
            // nothing matches, so comparing with that pair tells found from not found.
            if (!creator.Equals(new KeyValuePair<Type, IAlarmSearchCriteriaCreator>()))
            {
                // Only the first value set for the filter is used; any further values are ignored.
                var filterValue = _searchCriteria.GetFilterValues(searchFilter).FirstOrDefault();
                if (filterValue != null)
                {
                    return creator.Value.Get(filterValue);
                }
            }

            return null;
        }
    }
}
