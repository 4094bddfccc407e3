/*
 * Response body wrapping one item; "item" must be present and non-null for Newtonsoft to accept
 * it.
 */
using System.Diagnostics.CodeAnalysis;

using Newtonsoft.Json;

namespace VideoOS.EventServer.GisMap.Rest.Dto
{
    [SuppressMessage("ReSharper", "ClassNeverInstantiated.Global")]
    public class GetGisMapItemResponse
    {
        [JsonProperty("item", Required = Required.Always)]
        public GisMapItemDto Item { get; set; }
    }
}
