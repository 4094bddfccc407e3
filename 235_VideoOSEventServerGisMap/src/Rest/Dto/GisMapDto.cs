/*
 * Full map model for the REST API, with static converters to and from the shared GisMapData
 * contract. FromGisMapData wraps each layer in a GisMapLayerDto so that its runtime type name
 * travels with it, and ToGisMapData unwraps the layers again. All other fields are assigned across
 * unchanged.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

using Newtonsoft.Json;

using VideoOS.EventServer.Common.RestApi.Helpers;
using VideoOS.GisMapSharedData.DataContracts;
using VideoOS.GisMapSharedData.DataContracts.Map;

namespace VideoOS.EventServer.GisMap.Rest.Dto
{
    [ModelName("GisMap")]
    [SuppressMessage("ReSharper", "ClassNeverInstantiated.Global")]
    public class GisMapDto
    {
        public static GisMapDto FromGisMapData(GisMapData data)
        {
            // Layers stays null when data.Layers is null; otherwise a new array holds one wrapper
            // per layer in the same order, so two layers give two GisMapLayerDto entries. A null
            // data throws.
            var dto = new GisMapDto
            {
                Id = data.Id,
                Name = data.Name,
                Note = data.Note,
                Layers = data.Layers?.Select(l => new GisMapLayerDto(l)).ToArray(),
                Position = data.Position,
                MapSettings = data.MapSettings,
                MapViewPoints = data.MapViewPoints,
                Capabilities = data.Capabilities
            };

            return dto;
        }

        public static GisMapData ToGisMapData(GisMapDto dto)
        {
            // Unwraps each layer back to its Data, so a round trip returns the original layer
            // objects in a new array; a null Layers stays null.
            var data = new GisMapData
            {
                Id = dto.Id,
                Name = dto.Name,
                Note = dto.Note,
                Layers = dto.Layers?.Select(l => l.Data).ToArray(),
                Position = dto.Position,
                MapSettings = dto.MapSettings,
                MapViewPoints = dto.MapViewPoints,
                Capabilities = dto.Capabilities
            };

            return data;
        }
        
        [JsonProperty("id")]
        public Guid Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }
        
        [JsonProperty("note")]
        public string Note { get; set; }
        
        [JsonProperty("layers")]
        public GisMapLayerDto[] Layers { get; set; }
        
        [JsonProperty("position")]
        public Position Position { get; set; }

        [JsonProperty("mapSettings")]
        public MapSettingsData MapSettings { get; set; }

        /// <summary>
        /// The converters assign this array and Capabilities directly, so the dto and the data
        /// object share the same array instances.
        /// </summary>
        [JsonProperty("mapViewPoints")]
        public MapViewPointData[] MapViewPoints { get; set; }

        [JsonProperty("capabilities")]
        public MapCapability[] Capabilities { get; set; }
    }
}
