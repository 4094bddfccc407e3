/*
 * Server selection filter with its own fixed Guid. The public constructor passes the server
 * settings, keyed by Guid, to the base and then sets this filter's id; the private constructor
 * sets only the id.
 */
using System;
using System.Collections.Generic;
using VideoOS.Common.SearchAgents;
using VideoOS.Common.SearchAgents.SearchFilters;

namespace VideoOS.SearchAgents.Alarm.SearchFilters
{
    internal class ServersAlarmsSearchFilter : ServersSearchFilter
    {
        ServersAlarmsSearchFilter()
        {
            Id = _id;
        }

        public ServersAlarmsSearchFilter(IReadOnlyDictionary<Guid, ManagementServerSettings> serversItems) : base(serversItems)
        {
            Id = _id;
        }

        static Guid _id = new Guid("{F67A102C-2AFB-43FC-B9F6-0883020EBCBB}");
    }
}
