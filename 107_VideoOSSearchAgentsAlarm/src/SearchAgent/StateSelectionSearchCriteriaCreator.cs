/*
 * Converts a selection filter into alarm search criteria on alarm state. Each selected id is
 * looked up in the state filter's search items and sent as that item's name and number pair.
 */
using System;
using System.Linq;
using VideoOS.Platform.Proxy.Alarm;
using VideoOS.Platform.Search.FilterValues;
using VideoOS.SearchAgents.Alarm.SearchFilters;

namespace VideoOS.SearchAgents.Alarm.SearchAgent
{
    internal class StateSelectionSearchCriteriaCreator : IAlarmSearchCriteriaCreator
    {
        private readonly StateSearchFilter _stateSearchFilter;

        public StateSelectionSearchCriteriaCreator(StateSearchFilter stateSearchFilter)
        {
            _stateSearchFilter = stateSearchFilter;
        }

        public AlarmSearchCriteria Get(FilterValueBase filterValue)
        {
            var selectionFilterValue = filterValue as SelectionFilterValue;
            // A null filter value, or one that is not a selection, throws InvalidCastException.
            if (selectionFilterValue == null)
            {
                throw new InvalidCastException();
            }

            var alarmSearchCriteria = new AlarmSearchCriteria { Criteria = Target.State.ToString() };

            // Every selected id must be a key of SearchItems. When nothing is selected, Values
            // becomes an empty array.
            var nameNumberPairValue = selectionFilterValue.SelectedIds.Select(x => new NameNumberPairValue
            {
                Name = _stateSearchFilter.SearchItems[x].Name,
                Number = _stateSearchFilter.SearchItems[x].Number
            }).ToArray();

            alarmSearchCriteria.Values = nameNumberPairValue;

            return alarmSearchCriteria;
        }
    }
}
