using Newtonsoft.Json;

namespace VideoOS.EventServer.Alarms.RestApi.Dto.AlarmDefinitions
{
    /// <summary>
    /// Response for the result of a post alarm
    /// </summary>
    public class PostAlarmDefinitionResponse
    {
        /// <summary>
        /// Required.Always makes serialisation fail if Result is null, so callers must set it.
        /// </summary>
        [JsonProperty("result", Required = Required.Always)]
        public AlarmDefinitionDto Result { get; set; }
    }
}
