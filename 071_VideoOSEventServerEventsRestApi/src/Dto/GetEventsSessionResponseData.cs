/*
 * The changes in an event session: ids of events removed and full events added.
 */
using Newtonsoft.Json;

using System;
using System.Collections.Generic;
using System.Linq;

namespace VideoOS.EventServer.Events.RestApi.Dto
{
    public class GetEventsSessionResponseData
    {
        /// <summary>
        /// Defaults to an empty sequence, so the required key is written as [] when nothing was
        /// removed.
        /// </summary>
        [JsonProperty("deletedFromSession", Required = Required.Always)]
        public IEnumerable<Guid> Deleted { get; set; } = Enumerable.Empty<Guid>();

        /// <summary>
        /// Defaults to an empty list, so the required key is written as [] when nothing was added.
        /// </summary>
        [JsonProperty("addedToSession", Required = Required.Always)]
        public IEnumerable<EventDto> Added { get; set; } = new List<EventDto>();
    }
}
