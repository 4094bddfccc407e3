using Newtonsoft.Json;
using VideoOS.EventServer.Common.RestApi.Services;

namespace VideoOS.EventServer.GisMap.Rest.Dto
{
    public class AddGisMapLayersRequest
    {
        /// <summary>
        /// The layers to add
        /// </summary>
        [JsonProperty("layers", Required = Required.Always)]
        public GisMapLayerDto[] Layers { get; set; }
    }

    public class AddGisMapLayersResponse
    {
        /// <summary>
        /// The layers without their children
        /// </summary>
        [JsonProperty("layers", Required = Required.Always)]
        public GisMapBrowseLayerDto[] Layers { get; set; }
    }
}
