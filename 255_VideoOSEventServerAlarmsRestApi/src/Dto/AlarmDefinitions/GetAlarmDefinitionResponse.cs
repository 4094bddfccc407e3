using Newtonsoft.Json;

namespace VideoOS.EventServer.Alarms.RestApi.Dto.AlarmDefinitions
{
    /// <summary>
    /// Response object for a get alarm definition request
    /// </summary>
    public class GetAlarmDefinitionResponse
    {
        /// <summary>
        /// The requested alarm definition. Null when unable to request the requested definition
        /// </summary>
        [JsonProperty("data", Required = Required.Always)]
        public AlarmDefinitionDto Data { get; set; }
    }
}
