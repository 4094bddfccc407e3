/*
 * Query string that picks which alarms a bulk change touches, binding a source.id filter and a
 * state.level filter that each accept only the Eq operator.
 */
using System;

using Microsoft.AspNetCore.Mvc;
using VideoOS.EventServer.Common.Domain.Communication;
using VideoOS.EventServer.Common.RestApi.Dto;
using VideoOS.EventServer.Common.RestApi.Helpers;
using NJsonSchema.Annotations;

namespace VideoOS.EventServer.Alarms.RestApi.Dto.Alarm {
  public class BulkPatchAlarmQuery {
    /// <summary>
    /// These names must stay equal to the FromQuery names below, which are written as literals
    /// rather than taken from these constants.
    /// </summary>
    internal const string SourceIdPropertyName = "source.id";
    internal const string StateLevelPropertyName = "state.level";

    [FromQuery(Name = "source.id")]
    [AllowedFilterByOperators(AllowedOperators = new[] { Operator.Eq })]
    [JsonSchema(NJsonSchema.JsonObjectType.String, Format = "filter")]
    [FiltersBySourceIdValidator]
    public FiltersByString SourceId { get; set; }

    /// <summary>
    /// The schema documents this filter as an integer, while source.id is documented as a string.
    /// </summary>
    [FromQuery(Name = "state.level")]
    [AllowedFilterByOperators(AllowedOperators = new[] { Operator.Eq })]
    [JsonSchema(NJsonSchema.JsonObjectType.Integer, Format = "filter")]
    public FiltersByInt StateLevel { get; set; }
  }
}
