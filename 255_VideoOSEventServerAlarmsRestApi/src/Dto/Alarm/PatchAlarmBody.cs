/*
 * Body for changing one alarm, where every field carries Required.AllowNull, so each key must
 * appear in the JSON: comment, priority and state ids, assignee name and closing reason.
 */
using System;

using Newtonsoft.Json;

namespace VideoOS.EventServer.Alarms.RestApi.Dto.Alarm {
  public class PatchAlarmBody {
    /// <summary>
    /// Each constant must stay equal to the JsonProperty name written out on its field below.
    /// </summary>
    internal const string CommentPropertyName = "comment";
    internal const string PriorityPropertyName = "priority";
    internal const string StatePropertyName = "state";
    internal const string AssignedToPropertyName = "assignedTo.displayName";
    internal const string ReasonForClosingPropertyName = "reasonForClosing";

    [JsonProperty("comment", Required = Required.AllowNull)]
    public string Comment { get; set; }

    [JsonProperty("priority", Required = Required.AllowNull)]
    public Guid Priority { get; set; }

    [JsonProperty("state", Required = Required.AllowNull)]
    public Guid State { get; set; }

    [JsonProperty("assignedTo.displayName", Required = Required.AllowNull)]
    public string AssignedTo { get; set; }

    [JsonProperty("reasonForClosing", Required = Required.AllowNull)]
    public string ReasonForClosing { get; set; }
  }
}
