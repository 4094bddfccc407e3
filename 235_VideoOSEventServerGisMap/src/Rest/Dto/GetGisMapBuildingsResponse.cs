/*
 * Response body listing MapBuildingData entries as "buildings"; an empty array is valid, but a
 * missing or null one fails because of Required.Always.
 */
using System.Diagnostics.CodeAnalysis;

using Newtonsoft.Json;

using VideoOS.GisMapSharedData.DataContracts.Building;

namespace VideoOS.EventServer.GisMap.Rest.Dto
{
    [SuppressMessage("ReSharper", "ClassNeverInstantiated.Global")]
    public class GetGisMapBuildingsResponse
    {
        [JsonProperty("buildings", Required = Required.Always)]
        public MapBuildingData[] Buildings { get; set; }
    }
}
