/*
 * Request body carrying MapLevelData entries to update as "levels"; Required.Always rejects a
 * missing or null array, while an empty one passes.
 */
using System.Diagnostics.CodeAnalysis;

using VideoOS.GisMapSharedData.DataContracts.Building;

namespace VideoOS.EventServer.GisMap.Rest.Dto
{
    [SuppressMessage("ReSharper", "ClassNeverInstantiated.Global")]
    public class UpdateGisMapBuildingLevelsRequest
    {
        [Newtonsoft.Json.JsonProperty("levels", Required = Newtonsoft.Json.Required.Always)]
        public MapLevelData[] Levels { get; set; }
    }
}
