/*
 * Body for a bulk alarm change: state must be present and non-null, assignedTo.displayName must be
 * present but may be null, and reasonForClosing may be omitted.
 */
using System;

using Newtonsoft.Json;

namespace VideoOS.EventServer.Alarms.RestApi.Dto.Alarm {
  public class BulkPatchAlarmBody {
    /// <summary>
    /// Each constant must stay equal to the JsonProperty name written out on its field below.
    /// </summary>
    internal const string StatePropertyName = "state";
    internal const string AssignedToPropertyName = "assignedTo.displayName";
    internal const string ReasonForClosingPropertyName = "reasonForClosing";

    [JsonProperty("state", Required = Required.Always)]
    public Guid State { get; set; }

    [JsonProperty("assignedTo.displayName", Required = Required.AllowNull)]
    public string AssignedTo { get; set; }

    [JsonProperty("reasonForClosing", NullValueHandling = NullValueHandling.Ignore, Required = Required.Default)]
    public string ReasonForClosing { get; set; }
  }
}
