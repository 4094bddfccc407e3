using System;
using System.Collections.Generic;
using VideoOS.EventServer.Common.Domain.Configuration;

namespace VideoOS.EventServer.Events.Domain.Configuration.EventTypes
{
    /// <summary>
    /// Interface for configuration filter management.
    /// </summary>
    public interface IConfigFilterManager : IConfigFilterMessageManager
    {
        /// <summary>
        /// Looks up the group id for a given event type id
        /// </summary>
        /// <param name="eventTypeId">The id for the event type.</param>
        /// <returns> The event type group id parent to the given event type or Guid.Empty if not found.</returns>
        Guid LookupGroupId(Guid eventTypeId);

        /// <summary>
        /// Gets the event type groups.
        /// </summary>
        /// <returns>A list of event type groups.</returns>
        EventTypeGroup[] GetEventTypeGroups(string cultureStr);

        /// <summary>
        /// Gets a Dictionary of all events with their event type group.
        /// </summary>
        Dictionary<Guid, Guid> AllEventTypeGroups { get; }
    }
}
