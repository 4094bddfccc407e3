/*
 * Declares a provider, identified by Guid and name, that is started and stopped and supplies event
 * groups and event type data.
 */
using System;
using System.Collections.Generic;
using VideoOS.Platform.Data;

namespace VideoOS.EventServer.RuleItems
{
    internal interface IEventTypeProvider : IConfiguration
    {
        Guid Id { get; }
        string Name { get; }

        void Start();
        void Stop();

        IEnumerable<Platform.Data.EventGroup> GetEventGroups();
        IEnumerable<EventTypeData> GetEventTypes();
    }
}
