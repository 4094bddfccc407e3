/*
 * Maps the runtime type of a search filter to a creator that turns that filter's first value into
 * one alarm search criterion. Each factory instance registers five creators, and the state and
 * priority creators receive the filter instances they need. Filter types with no registered
 * creator give null.
 */
namespace VideoOS.SearchAgents.AlarmsAgent.SearchAgent
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using VideoOS.Platform.Proxy.Alarm;
    using VideoOS.Platform.Search;
    using VideoOS.Platform.Search.FilterValues;
    using VideoOS.SearchAgents.AlarmsAgent.SearchFilters;

    internal class AlarmSearchCriteriaFactory
    {
        private readonly Dictionary<Type, IAlarmSearchCriteriaCreator> _creators = new Dictionary<Type, IAlarmSearchCriteriaCreator>();

        public AlarmSearchCriteriaFactory(StateSearchFilter stateSearchFilter, PrioritySearchFilter prioritySearchFilter)
        {
            this._creators.Add(typeof(PrioritySearchFilter), new PrioritySelectionSearchCriteriaCreator(prioritySearchFilter));
            this._creators.Add(typeof(StateSearchFilter), new StateSelectionSearchCriteriaCreator(stateSearchFilter));
            this._creators.Add(typeof(SourceSearchFilter), new SourceSearchCriteriaCreator());
            this._creators.Add(typeof(IDSearchFilter), new IdSearchCriteriaCreator());
            this._creators.Add(typeof(OwnerSearchFilter), new OwnerSearchCriteriaCreator());
        }

        public AlarmSearchCriteria Get(KeyValuePair<SearchFilter, IEnumerable<FilterValueBase>> filterValue)
        {
            // Matching is on the exact type, so a subclass of a registered filter type finds no
            // creator. When no entry matches, FirstOrDefault returns the default pair, which has a
            // null key and a null value, and the check below returns null for it.
            var creator = this._creators.FirstOrDefault(x => x.Key == filterValue.Key.GetType());
            if (creator.Equals(default(KeyValuePair<Type, IAlarmSearchCriteriaCreator>)))
            {
                return null;
            }

            // Only the first value is used and further values for the same filter are ignored;
            // First throws if the value sequence is empty.
            var filter = creator.Value.Get(filterValue.Value.First());
            return filter;
        }
    }
}
