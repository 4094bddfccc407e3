/*
 * Request body for adding levels to a building. Json.NET rejects the body if "levels" is absent,
 * and the matching response carries no fields.
 */
using Newtonsoft.Json;
using VideoOS.EventServer.Common.RestApi.Services;
using VideoOS.GisMapSharedData.DataContracts.Building;

namespace VideoOS.EventServer.GisMap.Rest.Dto
{
    public class AddGisMapBuildingLevelsRequest
    {
        /// <summary>
        /// The levels to add
        /// </summary>
        [JsonProperty("levels", Required = Required.Always)]
        public MapLevelData[] Levels { get; set; }
    }

    public class AddGisMapBuildingLevelsResponse
    {
    }
}
