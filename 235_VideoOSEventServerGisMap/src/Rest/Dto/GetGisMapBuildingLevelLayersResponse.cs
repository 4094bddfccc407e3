/*
 * Response body listing the layers of one building level under "layers", which Required.Always
 * forces to be present and non-null.
 */
using System.Diagnostics.CodeAnalysis;

using Newtonsoft.Json;

namespace VideoOS.EventServer.GisMap.Rest.Dto
{
    [SuppressMessage("ReSharper", "ClassNeverInstantiated.Global")]
    public class GetGisMapBuildingLevelLayersResponse
    {
        [JsonProperty("layers", Required = Required.Always)]
        public GisMapBrowseLayerDto[] Layers { get; set; }
    }
}
