/*
 * Parses a free-form event's DataBlob back into a JObject, reversing the serialization done by
 * FreeFormEventProvider.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using VideoOS.Platform.Data;

namespace VideoOS.Event.Server.Event.EventDataProviders
{
    internal static class MapperEventFreeFormDataProvider
    {
        /// <summary>
        /// A blob whose top level is valid JSON but not an object also fails JObject
        /// deserialization and ends in the catch below.
        /// </summary>
        public static JObject GetEventData(FreeFormBaseEvent freeFormBaseEvent)
        {
            try
            {
                // JsonException covers both JsonSerializationException and
                // JsonReaderException, so malformed JSON yields null data.
                return JsonConvert.DeserializeObject<JObject>(freeFormBaseEvent.DataBlob);
            }
            catch (JsonException)
            {
                return null;
            }
        }
    }
}
