/*
 * Multi-selection filter whose choices are alarm states keyed by Guid. The public constructor
 * chains to the private one for the fixed id, name and description, then stores the states as the
 * choices. Each choice is labelled by passing its name and then its number to a localized format
 * string.
 */
using System;
using System.Collections.Generic;
using VideoOS.EventServer.Communication.Configuration;
using VideoOS.SearchAgents.Alarm.Properties;
using VideoOS.Common.SearchAgents.SearchFilters;
using VideoOS.Platform.Search.FilterConfigurations;

namespace VideoOS.SearchAgents.Alarm.SearchFilters
{
    internal class StateSearchFilter : MultiSelectionSearchFilter<AlarmState>
    {
        StateSearchFilter()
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
            return string.Format(Strings.AlarmStateFilterLabel, searchItem.Name, searchItem.Number);
        }

        static Guid _id = new Guid("{80A470B9-B6B1-4072-A15F-28D9995EC833}");
    }
}
