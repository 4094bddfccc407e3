/*
 * Response body listing MapLevelData entries as "levels"; Required.Always makes a missing or null
 * array an error, while an empty array is accepted.
 */
using System.Diagnostics.CodeAnalysis;

using Newtonsoft.Json;

using VideoOS.GisMapSharedData.DataContracts.Building;

namespace VideoOS.EventServer.GisMap.Rest.Dto
{
    [SuppressMessage("ReSharper", "ClassNeverInstantiated.Global")]
    public class GetGisMapBuildingLevelsResponse
    {
        [JsonProperty("levels", Required = Required.Always)]
        public MapLevelData[] Levels { get; set; }
    }
}
