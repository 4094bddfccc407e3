/*
 * Response body listing layers under "layers"; Required.Always makes Newtonsoft reject a missing
 * or null array, though an empty array passes.
 */
using System.Diagnostics.CodeAnalysis;

using Newtonsoft.Json;

namespace VideoOS.EventServer.GisMap.Rest.Dto
{
    [SuppressMessage("ReSharper", "ClassNeverInstantiated.Global")]
    public class AddGisMapResponse
    {
        [JsonProperty("layers", Required = Required.Always)]
        public GisMapBrowseLayerDto[] Layers { get; set; }
    }
}
