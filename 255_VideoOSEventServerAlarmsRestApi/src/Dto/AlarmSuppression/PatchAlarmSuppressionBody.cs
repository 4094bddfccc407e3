/*
 * Body for changing a suppression: expirationTime is required, while comment must be present but
 * may be null.
 */
using System;

using Newtonsoft.Json;

namespace VideoOS.EventServer.Alarms.RestApi.Dto.AlarmSuppression {
  public class PatchAlarmSuppressionBody {
    [JsonProperty("comment", Required = Required.AllowNull)]
    public string Comment { get; set; }

    [JsonProperty("expirationTime", Required = Required.Always)]
    public DateTime ExpirationDate { get; set; }
  }
}
