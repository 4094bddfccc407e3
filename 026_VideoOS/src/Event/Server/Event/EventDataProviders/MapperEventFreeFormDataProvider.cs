using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using VideoOS.Platform.Data;

namespace VideoOS.Event.Server.Event.EventDataProviders
{
    internal static class MapperEventFreeFormDataProvider
    {
        public static JObject GetEventData(FreeFormBaseEvent freeFormBaseEvent)
        {
            try
            {
                // Only JsonSerializationException is caught; malformed JSON raises
                // JsonReaderException, which is not handled here and propagates.
                return JsonConvert.DeserializeObject<JObject>(freeFormBaseEvent.DataBlob);
            }
            catch (JsonSerializationException)
            {
                return null;
            }
        }
    }
}
