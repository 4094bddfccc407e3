/*
 * Deserializes a pushed events message from a JObject. The constructor takes SerializableEvent
 * items, and Events exposes them as platform Event objects.
 */
using System;
using System.Collections.Generic;

using Newtonsoft.Json.Linq;

using VideoOS.Platform;
using VideoOS.Platform.EventsAndState;

namespace VideoOS.EventServer.Events.EventStatusSubscriptionWsApi.Client.Protocol
{
    public class EventsMessage
    {
        public EventsMessage(IEnumerable<SerializableEvent> events)
        {
            Events = events;
        }

        public IEnumerable<VideoOS.Platform.EventsAndState.Event> Events { get; }

        public static EventsMessage FromJson(JObject jsonData)
        {
            return FromJson<EventsMessage>(jsonData);
        }

        public static T FromJson<T>(JObject jsonData)
        {
            try
            {
                return jsonData.ToObject<T>();
            }
            catch (Exception ex)
            {
                // Any conversion failure is rethrown as CommunicationContentDRARIVELException. The
                // message names the expected type, and the original exception is kept as the inner
                // exception.
                throw new CommunicationContentDRARIVELException("Unexpected response. Response was not of type " + typeof(T).Name, ex);
            }
        }
    }
}
