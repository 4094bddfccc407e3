/*
 * Paged list of suppressions; the array field must not be null when read or written.
 */
using Newtonsoft.Json;

using VideoOS.EventServer.Common.RestApi.Dto;

namespace VideoOS.EventServer.Alarms.RestApi.Dto.AlarmSuppression {
  public class GetAlarmSuppressionResponse : PagedResponse {
    [JsonProperty("array", Required = Required.Always)]
    public AlarmSuppressionDto[] Array { get; set; }
  }
}
