/*
 * Response body listing browse layers under "layers"; an empty array is fine, but a missing or
 * null one fails.
 */
using System.Diagnostics.CodeAnalysis;

using Newtonsoft.Json;

namespace VideoOS.EventServer.GisMap.Rest.Dto
{
    [SuppressMessage("ReSharper", "ClassNeverInstantiated.Global")]
    public class GetGisMapLayersResponse
    {
        [JsonProperty("layers", Required = Required.Always)]
        public GisMapBrowseLayerDto[] Layers { get; set; }
    }
}
