/*
 * Turns the JSON object data of an alarm event line into LprAnalyticsObjectData. It returns null
 * when the line has no object data or the text is not valid JSON for that shape.
 */
using Newtonsoft.Json;

using VideoOS.Platform.Proxy.Alarm;
using VideoOS.Utilities.Validation;

#nullable enable

namespace VideoOS.LPR.Common.Domain
{
    public static class LprAnalyticsObjectDataLoader
    {
        public static LprAnalyticsObjectData? LoadAnalyticsObjectData(EventLine line)
        {
            line.NullCheck(nameof(line));

            // The alarm data we receive may be from another analytics provider
            if (line.ObjectData == null)
            {
                return null;
            }

            try
            {
                // Only JsonException is caught, so malformed JSON gives null and any other
                // exception propagates. Json.NET also returns null for the JSON text null.
                return JsonConvert.DeserializeObject<LprAnalyticsObjectData>(line.ObjectData);
            }
            catch (JsonException)
            {
                return null;
            }
        }
    }
}
