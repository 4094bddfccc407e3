/*
 * Alarm suppression as returned under the model name AlarmSuppression: id, source and expiration
 * time are required and non-null, while comment must be present but may be null.
 */
using System;

using Newtonsoft.Json;

using VideoOS.EventServer.Common.RestApi.Helpers;

namespace VideoOS.EventServer.Alarms.RestApi.Dto.AlarmSuppression {
  [ModelName("AlarmSuppression")]
  public class AlarmSuppressionDto {
    [JsonProperty("id", Required = Required.Always)]
    public Guid Id { get; set; }

    [JsonProperty("source", Required = Required.Always)]
    public string Source { get; set; }

    [JsonProperty("expirationTime", Required = Required.Always)]
    public DateTime ExpirationTime { get; set; }

    [JsonProperty("comment", Required = Required.AllowNull)]
    public string Comment { get; set; }
  }
}
