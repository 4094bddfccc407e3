/*
 * Request body for adding buildings. Json.NET rejects it if "buildings" is missing, and the paired
 * response is an empty object.
 */
using Newtonsoft.Json;
using VideoOS.EventServer.Common.RestApi.Services;
using VideoOS.GisMapSharedData.DataContracts.Building;

namespace VideoOS.EventServer.GisMap.Rest.Dto
{
    public class AddGisMapBuildingsRequest
    {
        /// <summary>
        /// The buildings to add
        /// </summary>
        [JsonProperty("buildings", Required = Required.Always)]
        public MapBuildingData[] Buildings { get; set; }
    }

    public class AddGisMapBuildingsResponse
    {
    }
}
