/*
 * Reads a DTO from a JSON envelope {"type": name, "data": object}. The name selects TData or one
 * of the types in TData's KnownType attributes, and the data is deserialized as that type. The
 * result is passed to TDto's constructor. Writing is not supported.
 */
using System;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace VideoOS.EventServer.GisMap.Rest.Serialization
{
    public class GisMapDtoJsonConverter<TDto, TData> : JsonConverter<TDto> where TDto : class
    {
        public override TDto ReadJson(JsonReader reader, Type objectType, TDto existingValue, bool hasExistingValue, JsonSerializer serializer)
        {
            var jObject = serializer.Deserialize<JObject>(reader);
            if (jObject.TryGetValue("type", out var typeValue) && jObject.TryGetValue("data", out var jData))
            {
                var typeName = typeValue.ToString();
                // Matching uses the simple type name, case-sensitively, with known types checked
                // before TData. For example, "MapItemData" with TData = MapItemData selects TData
                // unless a known type has that name.
                var type =
                    System.Reflection.CustomAttributeExtensions.GetCustomAttributes<System.Runtime.Serialization.KnownTypeAttribute>(typeof(TData))
                        .ToArray().Select(kt => kt.Type)
                        .Union(new[] {typeof(TData)})
                        .FirstOrDefault(t => t.Name == typeName);

                if (type != null)
                {
                    // TDto needs a constructor that accepts the deserialized value, otherwise
                    // Activator throws.
                    return Activator.CreateInstance(typeof(TDto), jData.ToObject(type, serializer)) as TDto;
                }

                throw new JsonSerializationException("Unknown type: " + typeValue);
            }

            throw new JsonSerializationException("type or data is missing or invalid");
        }

        public override bool CanWrite => false;

        public override void WriteJson(JsonWriter writer, TDto value, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }
    }
}
