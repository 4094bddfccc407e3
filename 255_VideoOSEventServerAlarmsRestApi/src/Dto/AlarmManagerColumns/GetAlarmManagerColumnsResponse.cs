/*
 * Wraps an AlarmManagerColumnsDto under the required "data" key.
 */
using Newtonsoft.Json;

namespace VideoOS.EventServer.Alarms.RestApi.Dto.AlarmManagerColumns
{
    public class GetAlarmManagerColumnsResponse
    {
        [JsonProperty("data", Required = Required.Always)]
        public AlarmManagerColumnsDto Data { get; set; }
    }
}
