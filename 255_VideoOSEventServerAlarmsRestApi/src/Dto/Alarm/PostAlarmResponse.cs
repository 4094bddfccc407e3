/*
 * Wraps the created alarm in a data field that must not be null.
 */
using Newtonsoft.Json;

namespace VideoOS.EventServer.Alarms.RestApi.Dto.Alarm {
  public class PostAlarmResponse {
    [JsonProperty("data", Required = Required.Always)]
    public AlarmDto Data { get; set; }
  }
}
