/*
 * Body for adding an alarm sound: name is required, and a null sound is skipped when serialized.
 */
using Newtonsoft.Json;

namespace VideoOS.EventServer.Alarms.RestApi.Dto.AlarmSound {
  public class PostAlarmSoundDto {
    [JsonProperty("name", Required = Required.Always)]
    public string Name { get; set; }

    [JsonProperty("sound", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
    public string Sound { get; set; }
  }
}
