/*
 * Wraps one alarm sound in a data field that must not be null.
 */
using Newtonsoft.Json;

namespace VideoOS.EventServer.Alarms.RestApi.Dto.AlarmSound {
  public class GetAlarmSoundResponse {
    [JsonProperty("data", Required = Required.Always)]
    public AlarmSoundDto Data { get; set; }
  }
}
