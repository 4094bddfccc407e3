/*
 * Converts a domain event into the protocol Event sent to clients. Type and state group come from
 * the event type, the source path from the resource converter, and time and id from the event
 * itself. Analytics payloads are rebuilt without snapshots, and every other payload is passed
 * through as the same object.
 */
using VideoOS.EventServer.Common.Domain.RestResources;
using VideoOS.EventServer.Events.Domain.Entity;
using VideoOS.Platform.EventsData;

namespace VideoOS.EventServer.Events.EventStatusSubscriptionWsApi.Protocol
{
    public class EventMapper : IEventMapper
    {
        private readonly IRestResourceConverter _sourceConverter;

        public EventMapper(IRestResourceConverter sourceConverter)
        {
            _sourceConverter = sourceConverter;
        }

        public Event ToProtocolEvent(Domain.Entity.Event coreEvent)
        {
            // Without an event type there is no type id to send, so null is returned instead of an
            // Event.
            if (coreEvent.EventType == null) return null;
            var protocolEvent = new Event();
            protocolEvent.Type = coreEvent.EventType.Id;
            protocolEvent.Source = _sourceConverter.GetRestResourcePath(coreEvent?.EventSource);
            protocolEvent.StateGroupId = coreEvent.EventType.StateGroupId;
            protocolEvent.Time = coreEvent.Timestamp;
            protocolEvent.Id = coreEvent.Id;

            if (coreEvent.Data is AnalyticsData analyticsData)
            {
                // Snapshot is omitted on purpose
                protocolEvent.Data = new AnalyticsDataWithoutSnapshots
                {
                    Description = analyticsData.Description,
                    StartTime = analyticsData.StartTime,
                    EndTime = analyticsData.EndTime,
                    Location = analyticsData.Location,
                    Count = analyticsData.Count,
                    Rules = analyticsData.Rules,
                    Objects = analyticsData.Objects,
                    References = analyticsData.References,
                    Vendor = analyticsData.Vendor
                };
            }
            else
            {
                // Any other payload, including null, is attached unchanged; null data is then left
                // out by the Data property's NullValueHandling.Ignore.
                protocolEvent.Data = coreEvent.Data;
            }

            return protocolEvent;
        }
    }
}
