/*
 * Paged list of alarms whose array field must not be null when read or written.
 */
using Newtonsoft.Json;

using VideoOS.EventServer.Common.RestApi.Dto;

namespace VideoOS.EventServer.Alarms.RestApi.Dto.Alarm {
  public class GetAlarmsResponse : PagedResponse {
    [JsonProperty("array", Required = Required.Always)]
    public AlarmDto[] Array { get; set; }
  }
}
