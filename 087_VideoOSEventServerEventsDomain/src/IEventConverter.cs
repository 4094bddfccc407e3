/*
 * Converts between event status, base items and BaseEvents. Several members take an id-to-message
 * lookup to resolve the event string for a type id. ConvertEventStatusToBaseItem returns the item
 * together with a string and a Guid. ParseMetadata interprets key-value metadata for a named
 * event.
 */
extern alias Integration;
using System;
using System.Collections.Generic;
using VideoOS.Central.Util;
using Integration::VideoOS.Event.Server.Utils;
using VideoOS.EventServer.Common.Domain.Items;
using VideoOS.Platform.Data;

namespace VideoOS.EventServer.Events.Domain
{
    public interface IEventConverter
    {
        Tuple<BaseItem, string, Guid> ConvertEventStatusToBaseItem(IEventStatus eventStatus, IDictTryGetValue<Guid, string> eventIdToMessage);
        BaseItem GetBaseItem(Guid? source, Guid type);
        string GetEventString(IDictTryGetValue<Guid, string> eventIdToMessage, Guid type);
        Guid GetMessageId(string eventString, Guid type);
        BaseEvent ConvertBaseItemToBaseEvent(BaseItem item, string triggeringEvent, Guid triggeringEventId, DateTime eventTime, IEnumerable<Guid> referenceIds, Dictionary<string, string> metadata);
        ParseMetadataResult ParseMetadata(string eventName, KeyValuePair<string, string>[] metadata);
    }
}
