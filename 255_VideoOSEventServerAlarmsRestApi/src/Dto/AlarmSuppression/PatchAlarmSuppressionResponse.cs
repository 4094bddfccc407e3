/*
 * Wraps the changed suppression in a data field that must not be null.
 */
using Newtonsoft.Json;

namespace VideoOS.EventServer.Alarms.RestApi.Dto.AlarmSuppression {
  public class PatchAlarmSuppressionResponse {
    [JsonProperty("data", Required = Required.Always)]
    public AlarmSuppressionDto Data { get; set; }
  }
}
