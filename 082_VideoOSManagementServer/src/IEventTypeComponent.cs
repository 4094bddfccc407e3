using System;
using VideoOS.Management.Server.BusinessObjects.EventTypes;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Interface to event types
    /// </summary>
    public interface IEventTypeComponent : IDisposable
    {
        /// <summary>
        /// Get event type.
        /// </summary>
        /// <param name="eventTypeId">Event type id.</param>
        /// <returns></returns>
        EventTypeInfo GetEventType(Guid eventTypeId);

        /// <summary>
        /// Get event types.
        /// </summary>
        /// <returns></returns>
        System.Collections.Generic.IEnumerable<EventTypeInfo> GetEventTypes(string[] generatorTypes, string idGenerator);
    }
}
