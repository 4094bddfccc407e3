/*
 * Maps an event type to its state group, and a state group to its event types.
 */
using System;
using System.Collections.Generic;

namespace VideoOS.EventServer.Events.Domain.Configuration.EventTypes
{
    public interface IStateGroupIdProvider
    {
        Guid GetStateGroupIdFromEventId(Guid eventId);
        IEnumerable<Guid> GetEventTypesInStateGroup(Guid stateGroupId);
    }
}
