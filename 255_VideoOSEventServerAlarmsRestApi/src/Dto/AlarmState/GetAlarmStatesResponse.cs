/*
 * Paged list of alarm states whose array field must not be null when read or written.
 */
using Newtonsoft.Json;

using VideoOS.EventServer.Common.RestApi.Dto;

namespace VideoOS.EventServer.Alarms.RestApi.Dto.AlarmState {
  public class GetAlarmStatesResponse : PagedResponse {
    [JsonProperty("array", Required = Required.Always)]
    public AlarmStateDto[] Array { get; set; }
  }
}
