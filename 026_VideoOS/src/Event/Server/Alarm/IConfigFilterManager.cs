/*
 * Maps event type ids to group ids and event ids to messages, and lists event type groups for a
 * culture.
 */
using System;
using System.Collections.Generic;
using VideoOS.Event.Server.WebService.Configuration;

namespace VideoOS.Event.Server.Alarm
{
    internal interface IConfigFilterManager
    {
        Guid LookupGroupId(Guid eventTypeId);
        string LookupMessage(string eventId);
        EventTypeGroup[] GetEventTypeGroups(string cultureStr);
        Dictionary<Guid, Guid> AllEventTypeGroups { get; }
    }
}
