/*
 * Body for changing an alarm state: level and name must both be supplied, and the schema types
 * them as integer and string.
 */
using Newtonsoft.Json;

using NJsonSchema.Annotations;

namespace VideoOS.EventServer.Alarms.RestApi.Dto.AlarmState {
  public class PatchAlarmStateBody {
    [JsonProperty("level", Required = Required.Always)]
    [JsonSchema(NJsonSchema.JsonObjectType.Integer)]
    public int Level { get; set; }

    [JsonProperty("name", Required = Required.Always)]
    [JsonSchema(NJsonSchema.JsonObjectType.String)]
    public string Name { get; set; }
  }
}
