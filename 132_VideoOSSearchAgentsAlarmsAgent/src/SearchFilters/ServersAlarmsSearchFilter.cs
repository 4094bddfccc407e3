/*
 * Server selection filter that reuses the base servers filter but gives it this agent's own fixed
 * Guid.
 */
namespace VideoOS.SearchAgents.AlarmsAgent.SearchFilters
{
    using System;
    using System.Collections.Generic;
    using VideoOS.Platform.Search;
    using VideoOS.SearchAgents.SearchFilters;

    internal class ServersAlarmsSearchFilter: ServersSearchFilter
    {
        static Guid _id = new Guid("{F67A102C-2AFB-43FC-B9F6-0883020EBCBB}");

        private ServersAlarmsSearchFilter()
        {
            Id = _id;
        }

        public ServersAlarmsSearchFilter(IReadOnlyDictionary<Guid, ManagementServerSettings> serversItems)
            : base(serversItems)
        {
            // Id is set again here because this constructor chains to the base constructor rather
            // than to the private parameterless one.
            Id = _id;
        }
    }
}
