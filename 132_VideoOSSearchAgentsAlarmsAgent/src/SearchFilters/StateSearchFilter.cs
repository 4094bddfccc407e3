/*
 * Multi-selection filter whose choices are alarm states keyed by Guid. The same instance is passed
 * to the criteria factory, where the state creator uses it.
 */
namespace VideoOS.SearchAgents.AlarmsAgent.SearchFilters
{
    using System;
    using System.Collections.Generic;
    using VideoOS.EventServer.Communication.Configuration;
    using VideoOS.Platform;
    using VideoOS.Platform.Search;
    using VideoOS.Platform.Search.FilterValues;
    using VideoOS.SearchAgents.AlarmsAgent.Properties;
    using VideoOS.SearchAgents.SearchFilters;

    internal class StateSearchFilter : MultiSelectionSearchFilter<AlarmState>
    {
        static Guid _id = new Guid("{80A470B9-B6B1-4072-A15F-28D9995EC833}");

        private StateSearchFilter()
        {
            Id = _id;
            Name = Strings.StateSearchAttributeName;
            Description = Strings.StateSearchAttributeDescription;
        }

        public StateSearchFilter(IReadOnlyDictionary<Guid, AlarmState> alarmStates) : this()
        {
            SearchItems = alarmStates;
        }

        protected override string GetSearchItemStringValue(AlarmState searchItem)
        {
            // The label comes from a localized format string that receives the state name as
            // argument 0 and its number as argument 1.
            return string.Format(Strings.AlarmStateFilterLabel, searchItem.Name, searchItem.Number);
        }
    }
}
