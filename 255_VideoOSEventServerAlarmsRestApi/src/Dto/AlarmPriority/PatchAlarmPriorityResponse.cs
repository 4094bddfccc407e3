using Newtonsoft.Json;

namespace VideoOS.EventServer.Alarms.RestApi.Dto.AlarmPriority
{
    /// <summary>
    /// Wraps an AlarmPriorityConfigDto under the required "data" key.
    /// </summary>
    public class PatchAlarmPriorityResponse
    {
        [JsonProperty("data", Required = Required.Always)]
        public AlarmPriorityConfigDto Data { get; set; }
    }
}
