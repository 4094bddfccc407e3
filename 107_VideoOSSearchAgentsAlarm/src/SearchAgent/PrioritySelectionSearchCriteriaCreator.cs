/*
 * Converts the selected priority ids into a priority criterion. Each id is looked up in the
 * filter's SearchItems, and that item's name and number are sent as a NameNumberPairValue.
 */
using System;
using System.Linq;
using VideoOS.Common.SearchAgents;
using VideoOS.Platform.Proxy.Alarm;
using VideoOS.Platform.Search.FilterValues;
using VideoOS.SearchAgents.Alarm.SearchFilters;

namespace VideoOS.SearchAgents.Alarm.SearchAgent
{
    internal class PrioritySelectionSearchCriteriaCreator : IAlarmSearchCriteriaCreator
    {
        private readonly PrioritySearchFilter _prioritySearchFilter;

        public PrioritySelectionSearchCriteriaCreator(PrioritySearchFilter prioritySearchFilter)
        {
            _prioritySearchFilter = prioritySearchFilter;
        }

        public AlarmSearchCriteria Get(FilterValueBase filterValue)
        {
            var priorityFilterValue = filterValue as SelectionFilterValue ?? throw new InvalidCastException();

            return new AlarmSearchCriteria
            {
                Criteria = Target.Priority.ToString(),
                Values = priorityFilterValue.SelectedIds.Select(x => new NameNumberPairValue
                {
                    Name = _prioritySearchFilter.SearchItems[x].Name,
                    Number = _prioritySearchFilter.SearchItems[x].Number
                }).ToArray()
            };
        }
    }
}
