/*
 * Body for creating a suppression: source and expirationTime are required and non-null, and
 * comment must be present but may be null.
 */
using System;

using Newtonsoft.Json;

namespace VideoOS.EventServer.Alarms.RestApi.Dto.AlarmSuppression {
  public class PostAlarmSuppressionBody {
    internal const string SourceField = "source";

    [JsonProperty("source", Required = Required.Always)]
    public string Source { get; set; }

    [JsonProperty("comment", Required = Required.AllowNull)]
    public string Comment { get; set; }

    [JsonProperty("expirationTime", Required = Required.Always)]
    public DateTime ExpirationTime { get; set; }
  }
}
