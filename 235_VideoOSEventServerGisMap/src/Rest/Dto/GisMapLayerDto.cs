/*
 * Envelope pairing a map layer with the name of its runtime class; GisMapDto.FromGisMapData builds
 * one per layer, and Newtonsoft uses GisMapDtoJsonConverter.
 */
using System.Diagnostics.CodeAnalysis;

using Newtonsoft.Json;

using VideoOS.EventServer.Common.RestApi.Helpers;
using VideoOS.EventServer.GisMap.Rest.Serialization;
using VideoOS.GisMapSharedData.DataContracts.Layer;

namespace VideoOS.EventServer.GisMap.Rest.Dto
{
    [ModelName("GisMapLayer")]
    [SuppressMessage("ReSharper", "ClassNeverInstantiated.Global")]
    [JsonConverter(typeof(GisMapDtoJsonConverter<GisMapLayerDto, MapLayerData>))]
    public class GisMapLayerDto
    {
        /// <summary>
        /// Type takes data's runtime class name, not MapLayerData, so derived layers keep their own
        /// name; a null data throws.
        /// </summary>
        public GisMapLayerDto(MapLayerData data)
        {
            Type = data.GetType().Name;
            Data = data;
        }

        /// <summary>
        /// Set only by the constructor, so assigning a new Data later leaves Type unchanged.
        /// </summary>
        [JsonProperty("type", Required = Required.Always)]
        public string Type { get; }

        [JsonProperty("data", Required = Required.Always)]
        public MapLayerData Data { get; set; }
    }
}
