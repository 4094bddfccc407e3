/*
 * Request body carrying MapBuildingData entries to update as "buildings"; Newtonsoft rejects a
 * missing or null array but accepts an empty one.
 */
using System.Diagnostics.CodeAnalysis;

using VideoOS.GisMapSharedData.DataContracts.Building;

namespace VideoOS.EventServer.GisMap.Rest.Dto
{
    [SuppressMessage("ReSharper", "ClassNeverInstantiated.Global")]
    public class UpdateGisMapBuildingsRequest
    {
        [Newtonsoft.Json.JsonProperty("buildings", Required = Newtonsoft.Json.Required.Always)]
        public MapBuildingData[] Buildings { get; set; }
    }
}
