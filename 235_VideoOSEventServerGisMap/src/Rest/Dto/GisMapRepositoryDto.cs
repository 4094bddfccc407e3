/*
 * Envelope pairing repository data with the name of its runtime class; Newtonsoft reads and writes
 * it through GisMapDtoJsonConverter.
 */
using System.Diagnostics.CodeAnalysis;

using Newtonsoft.Json;

using VideoOS.EventServer.Common.RestApi.Helpers;
using VideoOS.EventServer.GisMap.Rest.Serialization;
using VideoOS.GisMapSharedData.DataContracts.Repository;

namespace VideoOS.EventServer.GisMap.Rest.Dto
{
    [ModelName("GisMapRepository")]
    [SuppressMessage("ReSharper", "ClassNeverInstantiated.Global")]
    [JsonConverter(typeof(GisMapDtoJsonConverter<GisMapRepositoryDto, RepositoryData>))]
    public class GisMapRepositoryDto
    {
        /// <summary>
        /// Type takes data's runtime class name rather than RepositoryData, so a derived instance
        /// keeps its own name; a null data throws here.
        /// </summary>
        public GisMapRepositoryDto(RepositoryData data)
        {
            Type = data.GetType().Name;
            Data = data;
        }

        /// <summary>
        /// Set only in the constructor, so it is not updated when Data is reassigned.
        /// </summary>
        [JsonProperty("type", Required = Required.Always)]
        public string Type { get; }

        [JsonProperty("data", Required = Required.Always)]
        public RepositoryData Data { get; set; }
    }
}
