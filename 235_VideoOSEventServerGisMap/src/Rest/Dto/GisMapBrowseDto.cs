/*
 * Map summary of id, name and note for the REST API, with static converters to and from the shared
 * GisMapBrowseData contract. Both converters copy the same three fields, so a round trip keeps all
 * of them.
 */
using System;
using System.Diagnostics.CodeAnalysis;

using Newtonsoft.Json;

using VideoOS.EventServer.Common.RestApi.Helpers;
using VideoOS.GisMapSharedData.DataContracts.Map;

namespace VideoOS.EventServer.GisMap.Rest.Dto
{
    [ModelName("GisMapBrowse")]
    [SuppressMessage("ReSharper", "ClassNeverInstantiated.Global")]
    public class GisMapBrowseDto
    {
        /// <summary>
        /// Throws NullReferenceException when data is null; the strings are shared rather than
        /// copied, which is harmless because strings are immutable.
        /// </summary>
        public static GisMapBrowseDto FromGisMapData(GisMapBrowseData data)
        {
            return new GisMapBrowseDto
            {
                Id = data.Id,
                Name = data.Name,
                Note = data.Note,
            };
        }

        /// <summary>
        /// Inverse of FromGisMapData; "id" is not required, so a dto read from JSON without it
        /// yields Guid.Empty here.
        /// </summary>
        public static GisMapBrowseData ToGisMapData(GisMapBrowseDto dto)
        {
            return new GisMapBrowseData
            {
                Id = dto.Id,
                Name = dto.Name,
                Note = dto.Note,
            };
        }
        
        [JsonProperty("id")]
        public Guid Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }
        
        [JsonProperty("note")]
        public string Note { get; set; }
    }
}
