/*
 * Envelope pairing a map item with the name of its runtime class; Newtonsoft reads and writes it
 * through GisMapDtoJsonConverter.
 */
using System.Diagnostics.CodeAnalysis;

using Newtonsoft.Json;

using VideoOS.EventServer.Common.RestApi.Helpers;
using VideoOS.EventServer.GisMap.Rest.Serialization;
using VideoOS.GisMapSharedData.DataContracts.Item;

namespace VideoOS.EventServer.GisMap.Rest.Dto
{
    [ModelName("GisMapItem")]
    [SuppressMessage("ReSharper", "ClassNeverInstantiated.Global")]
    [JsonConverter(typeof(GisMapDtoJsonConverter<GisMapItemDto, MapItemData>))]
    public class GisMapItemDto
    {
        /// <summary>
        /// Type takes data's runtime class name rather than MapItemData, so derived items keep
        /// their own name; a null data throws here.
        /// </summary>
        public GisMapItemDto(MapItemData data)
        {
            Type = data.GetType().Name;
            Data = data;
        }

        /// <summary>
        /// Set only by the constructor, so replacing Data later leaves Type unchanged.
        /// </summary>
        [JsonProperty("type", Required = Required.Always)]
        public string Type { get; }

        [JsonProperty("data", Required = Required.Always)]
        public MapItemData Data { get; set; }
    }
}
