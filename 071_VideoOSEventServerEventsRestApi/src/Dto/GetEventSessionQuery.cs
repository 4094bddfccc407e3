/*
 * Query parameters for reading an event session: a size cap and an include list.
 */
using Microsoft.AspNetCore.Mvc;

using NJsonSchema;
using NJsonSchema.Annotations;

using VideoOS.EventServer.Common.RestApi.Helpers;

namespace VideoOS.EventServer.Events.RestApi.Dto
{
    public class GetEventSessionQuery
    {
        /// <summary>
        /// Defaults to 100 when the query string does not supply maxSize.
        /// </summary>
        [FromQuery(Name = "maxSize")]
        [JsonSchema(JsonObjectType.Integer,
            Format = "maxSize")]
        public int MaxSize { get; set; } = 100;

        /// <summary>
        /// Defaults to an include list built from an empty string rather than null, so code reading
        /// it needs no null check.
        /// </summary>
        [FromQuery(Name = "include")]
        [JsonSchema(JsonObjectType.String,
            Format = "include")]
        public IncludeQueryParameter Include { get; set; } = new IncludeQueryParameter(string.Empty);
    }
}
