/*
 * Result of a bulk event post, with one item per submitted event giving the event, a status code
 * and any error details.
 */
using Newtonsoft.Json;

using System.Collections.Generic;

using VideoOS.EventServer.Common.RestApi.Helpers;

namespace VideoOS.EventServer.Events.RestApi.Dto
{
    /// <summary>
    /// Outcome for one event of a bulk post.
    /// </summary>
    public class PostBulkEventsResponseItem
    {
        [JsonProperty("data", Required = Required.Always)]
        public EventDto Data { get; set; }

        /// <summary>
        /// Required integer status for this single item.
        /// </summary>
        [JsonProperty("status", Required = Required.Always)]
        public int Status { get; set; }

        /// <summary>
        /// Extension data: each dictionary entry is written as an extra top-level property of the
        /// item, not nested under an "errors" key; the empty default adds nothing.
        /// </summary>
        [JsonExtensionData]
        public Dictionary<string, object> Errors { get; set; } = new Dictionary<string, object>();
    }

    public class PostBulkEventsResponse
    {
        /// <summary>
        /// Required, and it has no default value, unlike the list responses.
        /// </summary>
        [JsonProperty("array", Required = Required.Always)]
        public IEnumerable<PostBulkEventsResponseItem> Array { get; set; }
    }
}
