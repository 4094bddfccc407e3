/*
 * Response body returning one full map as "map"; Newtonsoft requires the key to be present and
 * non-null.
 */
using System.Diagnostics.CodeAnalysis;

using Newtonsoft.Json;

namespace VideoOS.EventServer.GisMap.Rest.Dto
{
    [SuppressMessage("ReSharper", "ClassNeverInstantiated.Global")]
    public class GetGisMapResponse
    {
        [JsonProperty("map", Required = Required.Always)]
        public GisMapDto Map { get; set; }
    }
}
