/*
 * Has the same shape as the POST response: one AlarmDisableDto under a required "data" key.
 */
using Newtonsoft.Json;

namespace VideoOS.EventServer.Alarms.RestApi.Dto.AlarmDisables
{
    public class PostPutAlarmDisableResponse
    {
        [JsonProperty("data", Required = Required.Always)]
        public AlarmDisableDto Data { get; set; }
    }
}
