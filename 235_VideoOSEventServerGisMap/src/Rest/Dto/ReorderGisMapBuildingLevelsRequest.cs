/*
 * Request body carrying MapLevelData entries as "levels" for a reorder; Required.Always rejects a
 * missing or null array.
 */
using System.Diagnostics.CodeAnalysis;

using VideoOS.GisMapSharedData.DataContracts.Building;

namespace VideoOS.EventServer.GisMap.Rest.Dto
{
    [SuppressMessage("ReSharper", "ClassNeverInstantiated.Global")]
    public class ReorderGisMapBuildingLevelsRequest
    {
        [Newtonsoft.Json.JsonProperty("levels", Required = Newtonsoft.Json.Required.Always)]
        public MapLevelData[] Levels { get; set; }
    }
}
