using Newtonsoft.Json;
using NJsonSchema;
using NJsonSchema.Annotations;


namespace VideoOS.EventServer.Alarms.RestApi.Dto.AlarmCategory
{
    /// <summary>
    /// Object with fields used when patching an alarm category
    /// </summary>
    public class PatchAlarmCategoryBody
    {
        /// <summary>
        /// An updated level
        /// </summary>
        [JsonProperty("level", Required = Required.Always)]
        [JsonSchema(JsonObjectType.Integer)]
        public int Level { get; set; }

        /// <summary>
        /// An updated name
        /// </summary>
        [JsonProperty("name", Required = Required.Always)]
        [JsonSchema(JsonObjectType.String)]
        public string Name { get; set; }
    }
}
