using Newtonsoft.Json;

namespace VideoOS.EventServer.Alarms.RestApi.Dto.AlarmPriority
{
    /// <summary>
    /// Wraps an AlarmPriorityConfigDto under the required "data" key of the response.
    /// </summary>
    public class PostAlarmPriorityResponse
    {
        [JsonProperty("data", Required = Required.Always)]
        public AlarmPriorityConfigDto Data { get; set; }
    }
}
