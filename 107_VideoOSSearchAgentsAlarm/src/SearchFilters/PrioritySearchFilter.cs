/*
 * Multi-selection filter whose choices are alarm priorities keyed by Guid. The public constructor
 * chains to the private one for the fixed id, name and description, then stores the priorities as
 * the choices. Each choice is labelled by passing its name and then its number to a localized
 * format string.
 */
using System;
using System.Collections.Generic;
using VideoOS.EventServer.Communication.Configuration;
using VideoOS.SearchAgents.Alarm.Properties;
using VideoOS.Common.SearchAgents.SearchFilters;
using VideoOS.Platform.Search.FilterConfigurations;

namespace VideoOS.SearchAgents.Alarm.SearchFilters
{
    internal class PrioritySearchFilter : MultiSelectionSearchFilter<AlarmPriority>
    {
        PrioritySearchFilter()
        {
            Id = _id;

            Name = Strings.PrioritiesSearchAttributeName;
            Description = Strings.PrioritiesSearchAttributeDescription;
        }

        public PrioritySearchFilter(IReadOnlyDictionary<Guid, AlarmPriority> alarmPriorities) : this()
        {
            SearchItems = alarmPriorities;
        }

        protected override string GetSearchItemStringValue(AlarmPriority searchItem)
        {
            return string.Format(Strings.AlarmPriorityFilterLabel, searchItem.Name, searchItem.Number);
        }

        static Guid _id = new Guid("{DB4A1DBD-BA4A-4068-BDF0-3D5267ADBE61}");
    }
}
