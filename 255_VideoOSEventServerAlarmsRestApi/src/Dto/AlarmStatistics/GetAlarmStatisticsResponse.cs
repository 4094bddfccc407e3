/*
 * Wraps the statistics in a data field that must not be null.
 */
using Newtonsoft.Json;

namespace VideoOS.EventServer.Alarms.RestApi.Dto.AlarmStatistics {
  public class GetAlarmStatisticsResponse {
    [JsonProperty("data", Required = Required.Always)]
    public AlarmStatistics Data { get; set; }
  }
}
