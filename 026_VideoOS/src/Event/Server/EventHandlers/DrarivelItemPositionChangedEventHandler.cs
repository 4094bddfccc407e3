/*
 * Handle walks a batch in order, and HandleEvent takes each event through three steps. It checks
 * the type, parses the JObject payload into DrarivelItemPositionChangedEventData, and posts
 * "Server.DrarivelItemPositionChangedIndication" with the event's source and a
 * PositioningInformation built from latitude and longitude, with the remaining three values set to
 * 0. An event that fails a step is dropped without a log, except for parse errors, which are
 * logged at information level.
 */
extern alias Integration;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json.Linq;
using VideoOS.EventServer.Events.Domain.Entity;
using Integration::VideoOS.Common.Integration.Definition.Event;
using VideoOS.Platform;
using VideoOS.Platform.EventsData;
using VideoOS.Platform.Messaging;

namespace VideoOS.Event.Server.EventHandlers
{
    /// <summary>
    /// Forwards only DrarivelItemPositionChanged events as a position message; every other event type is
    /// ignored.
    /// </summary>
    class DrarivelItemPositionChangedEventHandler
    {
        private readonly ILogger _logger;

        internal DrarivelItemPositionChangedEventHandler(ILogger logger)
        {
            _logger = logger ?? throw new System.ArgumentNullException(nameof(logger));
        }

        /// <summary>
        /// The first parameter is not read.
        /// </summary>
        internal void Handle(object a, System.Collections.Generic.IEnumerable<EventServer.Events.Domain.Entity.Event> events)
        {
            foreach (var e in events)
            {
                HandleEvent(e);
            }
        }

        static bool IsDrarivelItemPositionChangedEvent(EventServer.Events.Domain.Entity.Event @event)
        {
            return @event.EventType.Id == BuiltInEventTypes.EventIDs.DrarivelItemPositionChanged;
        }

        private DrarivelItemPositionChangedEventData ParseDrarivelItemPositionChangedData(EventServer.Events.Domain.Entity.Event @event)
        {
            // Null data fails the is-check as well, so it returns null without a log.
            if (!(@event.Data is JObject))
            {
                return null;
            }

            try
            {
                // Only ArgumentException and JsonException are caught; any other exception from
                // ToObject leaves Handle and stops the rest of the batch.
                return (@event.Data as JObject).ToObject<DrarivelItemPositionChangedEventData>();
            }
            catch (System.ArgumentException)
            {
                _logger.LogInformation("Could not parse data of event with type: DrarivelItemPositionChanged");
                return null;
            }
            catch (Newtonsoft.Json.JsonException)
            {
                _logger.LogInformation("Could not parse data of event with type: DrarivelItemPositionChanged");
                return null;
            }
        }

        void HandleEvent(EventServer.Events.Domain.Entity.Event @event)
        {
            if (!IsDrarivelItemPositionChangedEvent(@event))
                return;

            var eventData = ParseDrarivelItemPositionChangedData(@event);

            if (eventData == null)
                return;

            // A payload without Position posts coordinates 0, 0 instead of being skipped.
            EnvironmentManager.Instance.PostMessage(
                new Message("Server.DrarivelItemPositionChangedIndication", @event.EventSource,
                new PositioningInformation(
                    eventData?.Position?.Latitude ?? 0,
                    eventData?.Position?.Longitude ?? 0,
                    0, 0, 0)
                ));
        }
    }
}
