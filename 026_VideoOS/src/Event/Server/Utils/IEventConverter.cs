/*
 * Declares the conversions from an event status to a BaseItem tuple and from a BaseItem to a
 * BaseEvent, plus the parsing of analytics event metadata. The extern alias brings in types from
 * an assembly referenced under the alias Integration, whose namespace has the same name as this
 * one, so Integration:: keeps the two apart.
 */
extern alias Integration;
using Integration::VideoOS.Event.Server.Utils;
using System.Collections.Generic;
using VideoOS.EventServer.Common.Domain.Items;
using VideoOS.Platform.Data;

namespace VideoOS.Event.Server.Utils
{
    /// <summary>
    /// IEventConverter
    /// </summary>
    public interface IEventConverter
    {
        /// <returns>Tuple - Base Item, TriggeringEventId, EventId</returns>
        System.Tuple<BaseItem, string, System.Guid> ConvertEventStatusToBaseItem(IEventStatus eventStatus, Dictionary<System.Guid, string> eventIds);
        BaseEvent ConvertBaseItemToBaseEvent(BaseItem item, string triggeringEvent,
            System.Guid triggeringEventId, System.DateTime eventTime,
            IEnumerable<System.Guid> referenceIds);
        /// <summary>
        /// Differs from the overload above only by the extra string-to-string metadata dictionary.
        /// </summary>
        BaseEvent ConvertBaseItemToBaseEvent(BaseItem item, string triggeringEvent,
            System.Guid triggeringEventId, System.DateTime eventTime,
            IEnumerable<System.Guid> referenceIds, Dictionary<string, string> metadata);



        /// <summary>
        /// Parses the metadata of analytics events.
        /// </summary>
        ParseMetadataResult ParseMetadata(string eventName, KeyValuePair<string, string>[] metadata);
    }
}
