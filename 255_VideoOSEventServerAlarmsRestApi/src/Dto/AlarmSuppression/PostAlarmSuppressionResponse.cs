/*
 * Wraps the created suppression in a data field that must not be null.
 */
using Newtonsoft.Json;

namespace VideoOS.EventServer.Alarms.RestApi.Dto.AlarmSuppression {
  public class PostAlarmSuppressionResponse {
    [JsonProperty("data", Required = Required.Always)]
    public AlarmSuppressionDto Data { get; set; }
  }
}
