/*
 * Wraps a single alarm under a required "data" key to form the body of a get-alarm response.
 */
using Newtonsoft.Json;
using VideoOS.EventServer.Alarms.RestApi.Dto.Alarm;
using VideoOS.EventServer.Common.RestApi.Dto;
using VideoOS.EventServer.Common.RestApi.Helpers;

namespace VideoOS.EventServer.Alarms.RestApi.Dto.Alarm
{
    public class GetAlarmResponse
    {
        [JsonProperty("data", Required = Required.Always)]
        public AlarmDto Data { get; set; }
    }
}
