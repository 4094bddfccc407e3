/*
 * Wraps an AlarmSettingsDto under the required "data" key of the response.
 */
using Newtonsoft.Json;

namespace VideoOS.EventServer.Alarms.RestApi.Dto.AlarmSettings
{
    public class GetAlarmSettingsResponse
    {
        [JsonProperty("data", Required = Required.Always)]
        public AlarmSettingsDto Data { get; set; }
    }
}
