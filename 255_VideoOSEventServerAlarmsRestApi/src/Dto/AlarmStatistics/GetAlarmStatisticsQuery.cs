/*
 * Query for statistics with one include parameter, initialised so that it holds an object even
 * when the request has no include.
 */
using Microsoft.AspNetCore.Mvc;

using NJsonSchema.Annotations;

using VideoOS.EventServer.Common.RestApi.Helpers;

namespace VideoOS.EventServer.Alarms.RestApi.Dto.AlarmStatistics {
  public class GetAlarmStatisticsQuery {
    [FromQuery(Name = "include")]
    [JsonSchema(NJsonSchema.JsonObjectType.String, Format = "include")]
    public IncludeQueryParameter Include { get; set; } = new IncludeQueryParameter("");
  }
}
