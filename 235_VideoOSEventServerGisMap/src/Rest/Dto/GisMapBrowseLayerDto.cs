/*
 * Envelope pairing a browse layer with the name of its runtime class; Newtonsoft reads and writes
 * it through GisMapDtoJsonConverter.
 */
using System.Diagnostics.CodeAnalysis;

using Newtonsoft.Json;

using VideoOS.EventServer.Common.RestApi.Helpers;
using VideoOS.EventServer.GisMap.Rest.Serialization;
using VideoOS.GisMapSharedData.DataContracts.Layer;

namespace VideoOS.EventServer.GisMap.Rest.Dto
{
    [ModelName("GisMapBrowseLayer")]
    [SuppressMessage("ReSharper", "ClassNeverInstantiated.Global")]
    [JsonConverter(typeof(GisMapDtoJsonConverter<GisMapBrowseLayerDto, MapLayerBrowseData>))]
    public class GisMapBrowseLayerDto
    {
        /// <summary>
        /// Type records data's runtime class name, not MapLayerBrowseData, so a derived instance
        /// keeps its concrete name; a null data throws here.
        /// </summary>
        public GisMapBrowseLayerDto(MapLayerBrowseData data)
        {
            Type = data.GetType().Name;
            Data = data;
        }

        /// <summary>
        /// Get-only and set only in the constructor, so it does not follow a later change to Data.
        /// </summary>
        [JsonProperty("type", Required = Required.Always)]
        public string Type { get; }

        [JsonProperty("data", Required = Required.Always)]
        public MapLayerBrowseData Data { get; set; }
    }
}
