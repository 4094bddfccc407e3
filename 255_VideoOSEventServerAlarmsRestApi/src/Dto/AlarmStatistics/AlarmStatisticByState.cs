/*
 * One statistics row pairing a state level with a count; both are required.
 */
using Newtonsoft.Json;

namespace VideoOS.EventServer.Alarms.RestApi.Dto.AlarmStatistics {
  public class AlarmStatisticByState {
    [JsonProperty("level", Required = Required.Always)]
    public int Level { get; set; }

    [JsonProperty("count", Required = Required.Always)]
    public int Count { get; set; }
  }
}
