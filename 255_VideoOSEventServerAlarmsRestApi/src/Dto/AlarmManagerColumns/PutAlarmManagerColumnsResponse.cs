/*
 * Has the same shape as the GET response: column settings under a required "data" key.
 */
using Newtonsoft.Json;

namespace VideoOS.EventServer.Alarms.RestApi.Dto.AlarmManagerColumns
{
    public class PutAlarmManagerColumnsResponse
    {
        [JsonProperty("data", Required = Required.Always)]
        public AlarmManagerColumnsDto Data { get; set; }
    }
}
