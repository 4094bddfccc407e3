/*
 * Wraps the changed alarm state in a data field that must not be null.
 */
using Newtonsoft.Json;

namespace VideoOS.EventServer.Alarms.RestApi.Dto.AlarmState {
  public class PatchAlarmStateResponse {
    [JsonProperty("data", Required = Required.Always)]
    public AlarmStateDto Data { get; set; }
  }
}
