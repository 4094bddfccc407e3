/*
 * Wraps one AlarmDisableDto under the required "data" key.
 */
using Newtonsoft.Json;

namespace VideoOS.EventServer.Alarms.RestApi.Dto.AlarmDisables
{
    public class GetAlarmDisableResponse
    {
        [JsonProperty("data", Required = Required.Always)]
        public AlarmDisableDto Data { get; set; }
    }
}
