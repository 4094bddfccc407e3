/*
 * Wraps an AlarmDisableDto under the required "data" key of the response.
 */
using Newtonsoft.Json;

namespace VideoOS.EventServer.Alarms.RestApi.Dto.AlarmDisables
{
    public class PostAlarmDisableResponse
    {
        [JsonProperty("data", Required = Required.Always)]
        public AlarmDisableDto Data { get; set; }
    }
}
