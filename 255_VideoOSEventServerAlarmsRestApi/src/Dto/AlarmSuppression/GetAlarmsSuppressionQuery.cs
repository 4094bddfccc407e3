/*
 * Paged query for suppressions that adds one source.id filter, limited to Eq and checked by
 * FiltersBySourceIdValidator.
 */
using Microsoft.AspNetCore.Mvc;

using VideoOS.EventServer.Common.RestApi.Dto;
using VideoOS.EventServer.Common.RestApi.Helpers;
using NJsonSchema.Annotations;

namespace VideoOS.EventServer.Alarms.RestApi.Dto.AlarmSuppression {
  public class GetAlarmsSuppressionQuery : GetQueryWithPagination {
    /// <summary>
    /// Must stay equal to the FromQuery name below, which is written out as a literal.
    /// </summary>
    internal const string SourceField = "source.id";

    [FromQuery(Name = "source.id")]
    [AllowedFilterByOperators(AllowedOperators = new[] { Common.Domain.Communication.Operator.Eq })]
    [JsonSchema(NJsonSchema.JsonObjectType.String, Format = "filter")]
    [FiltersBySourceIdValidator]
    public FiltersByString SourceId { get; set; }
  }
}
