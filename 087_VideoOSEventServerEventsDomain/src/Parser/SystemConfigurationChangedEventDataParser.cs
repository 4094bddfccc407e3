using Microsoft.Extensions.Logging;
using Newtonsoft.Json.Linq;
using VideoOS.EventServer.Events.Domain.Entity;
using VideoOS.Platform.EventsData;

namespace VideoOS.EventServer.Events.Domain.Parser
{
    /// <summary>
    /// Parser for SystemConfigurationChanged event JSON data.
    /// </summary>
    public class SystemConfigurationChangedEventDataParser
    {
        /// <summary>
        /// Parse JSON event data to SystemConfigurationChangedEventData
        /// </summary>
        /// <param name="event">Event holding the data to parse</param>
        /// <param name="logger">logger</param>
        /// <returns>SystemConfigurationChangedEventData, or null if the data is not a JSON object or cannot be parsed</returns>
        public static SystemConfigurationChangedEventData Parse(Event @event, ILogger logger)
        {
            // Any data that is not a JObject, including null, yields null without logging.
            if (!(@event.Data is JObject data))
            {
                return null;
            }

            try
            {
                var parsedData = data.ToObject<SystemConfigurationChangedEventData>();
                return parsedData;
            }
            catch (System.Exception e) when (e is System.ArgumentException || e is Newtonsoft.Json.JsonException)
            {
                logger.LogInformation("Could not parse data of event with type: SystemConfigurationChanged");
                return null;
            }
        }
    }
}
