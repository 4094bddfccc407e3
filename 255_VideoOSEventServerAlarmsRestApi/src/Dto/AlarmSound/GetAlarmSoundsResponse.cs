/*
 * Paged list of alarm sounds; the array field must not be null when read or written.
 */
using Newtonsoft.Json;

using VideoOS.EventServer.Common.RestApi.Dto;

namespace VideoOS.EventServer.Alarms.RestApi.Dto.AlarmSound {
  public class GetAlarmSoundsResponse : PagedResponse {
    [JsonProperty("array", Required = Required.Always)]
    public AlarmSoundDto[] Array { get; set; }
  }
}
