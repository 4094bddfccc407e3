/*
 * Request body carrying browse layer wrappers as "layers" for a reorder; a missing or null array
 * is rejected.
 */
using System.Diagnostics.CodeAnalysis;

namespace VideoOS.EventServer.GisMap.Rest.Dto
{
    [SuppressMessage("ReSharper", "ClassNeverInstantiated.Global")]
    public class ReorderGisMapLayersRequest
    {
        [Newtonsoft.Json.JsonProperty("layers", Required = Newtonsoft.Json.Required.Always)]
        public GisMapBrowseLayerDto[] Layers { get; set; }
    }
}
