/*
 * Body for adding an alarm state, where both level and name must be present and non-null.
 */
using Newtonsoft.Json;

namespace VideoOS.EventServer.Alarms.RestApi.Dto.AlarmState {
  public class PostAlarmStateDto {
    [JsonProperty("level", Required = Required.Always)]
    public int Level { get; set; }

    [JsonProperty("name", Required = Required.Always)]
    public string Name { get; set; }
  }
}
