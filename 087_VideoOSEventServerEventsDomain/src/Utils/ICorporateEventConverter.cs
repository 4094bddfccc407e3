/*
 * Converts between triggering event ids, internal event ids and strings, message ids, and stored
 * event type ids.
 */
using System;

namespace VideoOS.EventServer.Events.Domain.Utils
{
    public interface ICorporateEventConverter
    {
        string ConvertToInternalEvent(Guid triggeringEvent);
        Guid ConvertFromInternalEventId(Guid messageId);
        Guid ConvertToInternalEventId(Guid triggeringEvent);
        Guid ConvertToStoredEventTypeId(Guid messageId, Guid sourceKind);
    }
}
