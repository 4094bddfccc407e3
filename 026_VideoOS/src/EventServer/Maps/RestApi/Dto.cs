/*
 * Holds the JSON shapes of the maps REST responses. VisualElementDto flattens a domain
 * VisualElement into the five fields sent. The response classes wrap one DTO under "data", or one
 * page of them under "array" beside PagedResponse's members. Because these properties use
 * Required.Always, Json.NET refuses to serialize or deserialize a response whose wrapped value is
 * null.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using VideoOS.EventServer.Common.RestApi.Dto;
using VideoOS.EventServer.Maps.Domain.Entities;

namespace VideoOS.EventServer.Maps.RestApi
{
    /// <summary>
    /// A map or a visual item on a map: the visual element's id, type, name, display XML and time.
    /// </summary>
    public class VisualElementDto
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("type")]
        public Guid Type { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("displayXml")]
        public string DisplayXml { get; set; }

        [JsonProperty("timestamp")]
        public DateTime Timestamp { get; set; }

        /// <summary>
        /// Id and Type both come from element.ID, so a null element or a null ID throws
        /// NullReferenceException. The owner and relation ids are not carried over.
        /// </summary>
        internal static VisualElementDto From(VisualElement element) => new VisualElementDto
        {
            Id = element.ID.ID, Type = element.ID.Type, Name = element.Name, DisplayXml = element.DisplayXML, Timestamp = element.Timestamp
        };
    }

    public class GetMapResponse
    {
        [JsonProperty("data", Required = Required.Always)]
        public VisualElementDto Data { get; set; }
    }

    public class GetMapsResponse : PagedResponse
    {
        [JsonProperty("array", Required = Required.Always)]
        public IEnumerable<VisualElementDto> Array { get; set; }
    }

    public class GetVisualItemResponse
    {
        [JsonProperty("data", Required = Required.Always)]
        public VisualElementDto Data { get; set; }
    }

    public class GetVisualItemsResponse : PagedResponse
    {
        [JsonProperty("array", Required = Required.Always)]
        public IEnumerable<VisualElementDto> Array { get; set; }
    }
}
