/*
 * Identified provider of event groups, event types and state groups. It has Start and Stop, and
 * inherits change notification from IConfiguration.
 */
using System;
using System.Collections.Generic;
using VideoOS.Platform.Data;

namespace VideoOS.EventServer.Events.Domain.RuleItems
{
    public interface IDrarivelEventTypeProvider : IConfiguration
    {
        Guid Id { get; }

        string Name { get; }

        void Start();
        void Stop();

        IEnumerable<EventGroup> GetEventGroups();

        IEnumerable<EventTypeData> GetEventTypes();
        IEnumerable<StateGroup> GetStateGroups();
    }
}
