using Newtonsoft.Json;

namespace VideoOS.EventServer.Alarms.RestApi.Dto.AlarmSettings
{
    /// <summary>
    /// Wraps an AlarmSettingsDto under the required "data" key of the response.
    /// </summary>
    public class PatchAlarmSettingsResponse
    {
        [JsonProperty("data", Required = Required.Always)]
        public AlarmSettingsDto Data { get; set; }
    }
}
