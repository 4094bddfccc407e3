/*
 * Response body listing item wrappers under "items", each carrying a type name and its data; the
 * array must be non-null.
 */
using System.Diagnostics.CodeAnalysis;

using Newtonsoft.Json;

namespace VideoOS.EventServer.GisMap.Rest.Dto
{
    [SuppressMessage("ReSharper", "ClassNeverInstantiated.Global")]
    public class GetGisMapItemsResponse
    {
        [JsonProperty("items", Required = Required.Always)]
        public GisMapItemDto[] Items { get; set; }
    }
}
