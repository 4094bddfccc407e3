/*
 * Looks up one event type by id, and asynchronously lists the type ids in an event type group.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace VideoOS.EventServer.Events.Domain.Configuration.EventTypes
{
    using VideoOS.EventServer.Common.ConfigRestApi.Client;

    public interface IEventTypeProvider
    {
        EventTypes GetEventType(Guid id);
        Task<IEnumerable<Guid>> GetEventTypesByEventTypeGroupAsync(Guid eventTypeGroup);
    }
}
