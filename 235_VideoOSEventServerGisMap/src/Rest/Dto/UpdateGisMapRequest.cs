/*
 * Request body carrying the full map to update as "map"; the key must be present and non-null.
 */
using System.Diagnostics.CodeAnalysis;

using Newtonsoft.Json;

namespace VideoOS.EventServer.GisMap.Rest.Dto
{
    [SuppressMessage("ReSharper", "ClassNeverInstantiated.Global")]
    public class UpdateGisMapRequest
    {
        [JsonProperty("map", Required = Required.Always)]
        public GisMapDto Map { get; set; }
    }
}
