/*
 * Response body wrapping one building as "building"; because of Required.Always, Newtonsoft
 * refuses a null value both when reading and when writing.
 */
using System.Diagnostics.CodeAnalysis;

using Newtonsoft.Json;

using VideoOS.GisMapSharedData.DataContracts.Building;

namespace VideoOS.EventServer.GisMap.Rest.Dto
{
    [SuppressMessage("ReSharper", "ClassNeverInstantiated.Global")]
    public class GetGisMapBuildingResponse
    {
        [JsonProperty("building", Required = Required.Always)]
        public MapBuildingData Building { get; set; }
    }
}
