/*
 * Multi-selection filter whose choices are alarm priorities keyed by Guid. The same instance is
 * passed to the criteria factory, where the priority creator uses it.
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

    internal class PrioritySearchFilter : MultiSelectionSearchFilter<AlarmPriority>
    {
        static Guid _id = new Guid("{DB4A1DBD-BA4A-4068-BDF0-3D5267ADBE61}");

        private PrioritySearchFilter()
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
            // The label comes from a localized format string that receives the name as argument 0
            // and the number as argument 1, so that resource decides how both appear.
            return string.Format(Strings.AlarmPriorityFilterLabel, searchItem.Name, searchItem.Number);
        }
    }
}
