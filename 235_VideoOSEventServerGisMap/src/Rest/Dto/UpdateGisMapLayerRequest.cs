/*
 * Request body carrying one layer wrapper as "layer", read through that type's converter; a
 * missing or null value is rejected.
 */
using System.Diagnostics.CodeAnalysis;

using Newtonsoft.Json;

namespace VideoOS.EventServer.GisMap.Rest.Dto
{
    [SuppressMessage("ReSharper", "ClassNeverInstantiated.Global")]
    public class UpdateGisMapLayerRequest
    {
        [JsonProperty("layer", Required = Required.Always)]
        public GisMapLayerDto Layer { get; set; }
    }
}
