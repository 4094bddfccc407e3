/*
 * Query-string model for listing alarm disables, with paging from GetQueryWithPagination and an
 * optional filter on source id.
 */
using Microsoft.AspNetCore.Mvc;
using NJsonSchema;
using NJsonSchema.Annotations;
using VideoOS.EventServer.Common.Domain.Communication;
using VideoOS.EventServer.Common.RestApi.Dto;
using VideoOS.EventServer.Common.RestApi.Helpers;

namespace VideoOS.EventServer.Alarms.RestApi.Dto.AlarmDisables
{
    public class GetAlarmsDisablesQuery : GetQueryWithPagination
    {
        internal const string SourceField = "source.id";

        /// <summary>
        /// Bound from the "source.id" parameter; only the Equals operator is allowed, and the
        /// schema marks it as a filter-format string.
        /// </summary>
        [FromQuery(Name = SourceField)]
        [AllowedFilterByOperators(AllowedOperators = new[] { Operator.Equals })]
        [JsonSchema(JsonObjectType.String, Format = "filter")]
        [FiltersBySourceIdValidator]
        public FiltersByString SourceId { get; set; }
    }
}
