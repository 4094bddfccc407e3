// Stand-in for TinyJson (a one-file JSON reader and writer; no registry serves it): the two calls
// that VideoOS.WebRTC's ONVIF signalling makes, handed on to System.Text.Json. Members are matched
// by name without regard to case; a type without a parameterless constructor is built through its
// constructor whose parameters are named like the members.
using System.Text.Json;

namespace TinyJson
{
    public static class JSONParser
    {
        private static readonly JsonSerializerOptions Options = new JsonSerializerOptions
        {
            PropertyNameCaseInsensitive = true,
            IncludeFields = true
        };

        public static T FromJson<T>(this string json)
        {
            return JsonSerializer.Deserialize<T>(json, Options);
        }
    }

    public static class JSONWriter
    {
        public static string ToJson(this object item)
        {
            return item == null ? "null" : JsonSerializer.Serialize(item, item.GetType());
        }
    }
}
