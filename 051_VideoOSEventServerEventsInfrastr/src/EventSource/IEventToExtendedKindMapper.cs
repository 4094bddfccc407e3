/*
 * Contract for resolving an event's source to a kind Guid, extended server kinds included.
 */
using System;
using VideoOS.EventServer.Events.Domain.Entity;

namespace VideoOS.EventServer.Events.Infrastructure.EventSource
{
    public interface IEventToExtendedKindMapper
    {
        Guid EventToExtendedKind(Event eventWithSource);
    }
}
