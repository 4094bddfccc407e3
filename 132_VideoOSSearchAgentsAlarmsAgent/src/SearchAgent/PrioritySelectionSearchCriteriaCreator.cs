/*
 * Turns the priorities chosen in the priority filter into an alarm search criterion, sending each
 * one's name and number.
 */
using System.Linq;
using VideoOS.Platform.Proxy.Alarm;
using VideoOS.Platform.Search.FilterValues;
using VideoOS.SearchAgents.AlarmsAgent.SearchFilters;

namespace VideoOS.SearchAgents.AlarmsAgent.SearchAgent
{
    internal class PrioritySelectionSearchCriteriaCreator : IAlarmSearchCriteriaCreator
    {
        private readonly PrioritySearchFilter _prioritySearchFilter;

        /// <summary>
        /// The filter is kept so the Guids selected in the client can be looked up in its
        /// SearchItems.
        /// </summary>
        public PrioritySelectionSearchCriteriaCreator(PrioritySearchFilter prioritySearchFilter)
        {
            _prioritySearchFilter = prioritySearchFilter;
        }

        public AlarmSearchCriteria Get(FilterValueBase filterValue)
        {
            // Only a SelectionFilterValue is accepted; any other type throws InvalidCastException.
            if (!(filterValue is SelectionFilterValue selectionFilterValue))
            {
                throw new System.InvalidCastException();
            }

            // Each selected Guid is mapped through the filter's SearchItems to a name and number
            // pair, one per selection; an empty selection gives an empty array.
            return new AlarmSearchCriteria
            {
                Criteria = Target.Priority.ToString(),
                Values = selectionFilterValue.SelectedIds.Select(x => new NameNumberPairValue {Name = _prioritySearchFilter.SearchItems[x].Name, Number = _prioritySearchFilter.SearchItems[x].Number}).ToArray()
            };
        }
    }
}
