/*
 * Response body listing browsable maps under "maps"; the array must be present and non-null, while
 * an empty array is valid.
 */
using System.Diagnostics.CodeAnalysis;

using Newtonsoft.Json;

namespace VideoOS.EventServer.GisMap.Rest.Dto
{
    [SuppressMessage("ReSharper", "ClassNeverInstantiated.Global")]
    public class BrowseGisMapsResponse
    {
        [JsonProperty("maps", Required = Required.Always)]
        public GisMapBrowseDto[] Maps { get; set; }
    }
}
