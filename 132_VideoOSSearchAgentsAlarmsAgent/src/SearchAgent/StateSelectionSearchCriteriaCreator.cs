/*
 * Turns the states chosen in the state filter into an alarm search criterion, sending each
 * selected state's name and number.
 */
using System.Linq;
using VideoOS.Platform.Proxy.Alarm;
using VideoOS.Platform.Search.FilterValues;
using VideoOS.SearchAgents.AlarmsAgent.SearchFilters;

namespace VideoOS.SearchAgents.AlarmsAgent.SearchAgent
{
    internal class StateSelectionSearchCriteriaCreator : IAlarmSearchCriteriaCreator
    {
        private readonly StateSearchFilter _stateSearchFilter;
        /// <summary>
        /// The filter is kept so selected Guids can be resolved through its SearchItems.
        /// </summary>
        public StateSelectionSearchCriteriaCreator(StateSearchFilter stateSearchFilter)
        {
            _stateSearchFilter = stateSearchFilter;
        }

        public AlarmSearchCriteria Get(FilterValueBase filterValue)
        {
            // Only a SelectionFilterValue is accepted; any other type throws InvalidCastException.
            if (!(filterValue is SelectionFilterValue selectionFilterValue))
            {
                throw new System.InvalidCastException();
            }

            // Each selected Guid is looked up in the filter's SearchItems and sent as a name and
            // number pair; no selections give an empty array.
            return new AlarmSearchCriteria
            {
                Criteria = Target.State.ToString(),
                Values = selectionFilterValue.SelectedIds.Select(x => new NameNumberPairValue { Name = _stateSearchFilter.SearchItems[x].Name, Number = _stateSearchFilter.SearchItems[x].Number }).ToArray()
            };
        }
    }
}
