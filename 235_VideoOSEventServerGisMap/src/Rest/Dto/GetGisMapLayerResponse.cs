/*
 * Response body wrapping one browse layer as "layer"; a missing or null value fails because of
 * Required.Always.
 */
using System.Diagnostics.CodeAnalysis;

using Newtonsoft.Json;

namespace VideoOS.EventServer.GisMap.Rest.Dto
{
    [SuppressMessage("ReSharper", "ClassNeverInstantiated.Global")]
    public class GetGisMapLayerResponse
    {
        [JsonProperty("layer", Required = Required.Always)]
        public GisMapBrowseLayerDto Layer { get; set; }
    }
}
