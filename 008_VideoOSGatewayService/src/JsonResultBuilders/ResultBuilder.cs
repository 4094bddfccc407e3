/*
 * Holds the JSON serializer options shared by result builders: camelCase names, public fields
 * included, and NaN or Infinity written as named literals instead of failing.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace VideoOS.GatewayService.JsonResultBuilders
{
    public abstract class ResultBuilder
    {
        protected ResultBuilder() { }

        public static readonly JsonSerializerOptions serializerOptions = new JsonSerializerOptions
        {
            NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals,
            PropertyNamingPolicy = JsonNamingPolicy.CamelCase,
            IncludeFields = true
        };

    }
}
