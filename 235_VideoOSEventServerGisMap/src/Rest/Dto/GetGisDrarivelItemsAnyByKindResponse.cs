/*
 * Response flag "anyItemsOnMap"; when the JSON lacks the key, the property keeps its default of
 * false.
 */
using System.Diagnostics.CodeAnalysis;

namespace VideoOS.EventServer.GisMap.Rest.Dto
{
    [SuppressMessage("ReSharper", "ClassNeverInstantiated.Global")]
    public class GetGisDrarivelItemsAnyByKindResponse
    {
        [Newtonsoft.Json.JsonProperty("anyItemsOnMap")]
        public bool AnyItemsOnMap { get; set; }
    }
}
