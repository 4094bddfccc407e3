using Newtonsoft.Json;

namespace VideoOS.EventServer.Alarms.RestApi.Dto.AlarmDefinitions
{
    /// <summary>
    /// Response for the result of a put alarm
    /// </summary>
    public class PutAlarmDefinitionResponse
    {
        /// <summary>
        /// Required.Always makes serialisation fail if Data is null, so callers must set it.
        /// </summary>
        [JsonProperty("data", Required = Required.Always)]
        public AlarmDefinitionDto Data { get; set; }
    }
}
