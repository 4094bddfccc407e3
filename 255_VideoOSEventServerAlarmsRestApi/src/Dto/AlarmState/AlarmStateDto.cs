/*
 * Alarm state as returned by the API under the model name AlarmState, with id, numeric level and
 * name all required and non-null.
 */
using System;

using Newtonsoft.Json;

using VideoOS.EventServer.Common.RestApi.Helpers;

namespace VideoOS.EventServer.Alarms.RestApi.Dto.AlarmState {
  [ModelName("AlarmState")]
  public class AlarmStateDto {
    [JsonProperty("id", Required = Required.Always)]
    public Guid Id { get; set; }

    [JsonProperty("level", Required = Required.Always)]
    public int Level { get; set; }

    [JsonProperty("name", Required = Required.Always)]
    public string Name { get; set; }
  }
}
