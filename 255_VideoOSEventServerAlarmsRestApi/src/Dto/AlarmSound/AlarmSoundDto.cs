/*
 * Alarm sound as returned by the API under the model name AlarmSound; id and name are required and
 * non-null.
 */
using System;

using Newtonsoft.Json;

using VideoOS.EventServer.Common.RestApi.Helpers;

namespace VideoOS.EventServer.Alarms.RestApi.Dto.AlarmSound {
  [ModelName("AlarmSound")]
  public class AlarmSoundDto {
    [JsonProperty("id", Required = Required.Always)]
    public Guid Id { get; set; }

    [JsonProperty("name", Required = Required.Always)]
    public string Name { get; set; }

    /// <summary>
    /// A null sound is omitted from the output.
    /// </summary>
    [JsonProperty("sound", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
    public string Sound { get; set; }
  }
}
