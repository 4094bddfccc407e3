/*
 * Statistics payload in which byState is optional and, because of DefaultValueHandling.Ignore,
 * left out of the output while it is null.
 */
using Newtonsoft.Json;

namespace VideoOS.EventServer.Alarms.RestApi.Dto.AlarmStatistics {
  public class AlarmStatistics {
    internal const string ByStateField = "byState";

    [JsonProperty("byState", Required = Required.Default, DefaultValueHandling = DefaultValueHandling.Ignore)]
    public AlarmStatisticByState[] ByState { get; set; }
  }
}
