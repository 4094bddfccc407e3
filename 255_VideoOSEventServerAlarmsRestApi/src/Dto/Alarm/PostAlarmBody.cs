/*
 * Body for raising a new alarm: name, message and source must be present and non-null, while
 * category, priority, state, assignee, time, tag and analytics data may be left out. The three ids
 * are nullable, so an omitted value stays null instead of becoming Guid.Empty.
 */
using System;

using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

using VideoOS.EventServer.Common.Domain.Validators;
using VideoOS.Platform.EventsData;

namespace VideoOS.EventServer.Alarms.RestApi.Dto.Alarm {
  public class PostAlarmBody {
    /// <summary>
    /// The constants mirror the JSON names below and must stay equal to them.
    /// </summary>
    internal const string NamePropertyName = "name";
    internal const string MessagePropertyName = "message";
    internal const string CategoryPropertyName = "category";
    internal const string PriorityPropertyName = "priority";
    internal const string StatePropertyName = "state";
    internal const string AssignedToPropertyName = "assignedTo.displayName";
    internal const string SourcePropertyName = "source";
    internal const string TimePropertyName = "time";
    internal const string TagPropertyName = "tag";
    internal const string DataPropertyName = "data";

    [JsonProperty("name", Required = Required.Always)]
    public string Name { get; set; }

    [JsonProperty("message", Required = Required.Always)]
    public string Message { get; set; }

    [JsonProperty("category", Required = Required.Default)]
    public Guid? Category { get; set; }

    [JsonProperty("priority", Required = Required.Default)]
    public Guid? Priority { get; set; }

    [JsonProperty("state", Required = Required.Default)]
    public Guid? State { get; set; }

    [JsonProperty("assignedTo.displayName", Required = Required.Default)]
    public string AssignedTo { get; set; }

    [JsonProperty("source", Required = Required.Always)]
    public string Source { get; set; }

    /// <summary>
    /// Time is read and written as an ISO 8601 string and is also checked by DateTimeValidation;
    /// when absent it stays null.
    /// </summary>
    [JsonProperty("time", Required = Required.Default)]
    [JsonConverter(typeof(IsoDateTimeConverter))]
    [DateTimeValidation]
    public DateTime? Time { get; set; }

    /// <summary>
    /// A null tag is left out of serialized output.
    /// </summary>
    [JsonProperty("tag", NullValueHandling = NullValueHandling.Ignore, Required = Required.Default)]
    public string Tag { get; set; }

    [JsonProperty("data", Required = Required.Default)]
    public AnalyticsData AnalyticsData { get; set; }
  }
}
