/*
 * One page of events, with paging data from the base response and an optional total count.
 */
using Newtonsoft.Json;

using System.Collections.Generic;

using VideoOS.EventServer.Common.RestApi.Dto;

namespace VideoOS.EventServer.Events.RestApi.Dto
{
    public class GetEventsResponse : PagedResponse
    {
        /// <summary>
        /// Optional; when null it is omitted from the JSON entirely.
        /// </summary>
        [JsonProperty("eventCount", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public int? EventCount { get; set; }

        /// <summary>
        /// Starts as an empty list, so an empty page still writes the required "array" key as [].
        /// </summary>
        [JsonProperty("array", Required = Required.Always)]
        public IEnumerable<EventDto> Array { get; set; } = new List<EventDto>();
    }
}
