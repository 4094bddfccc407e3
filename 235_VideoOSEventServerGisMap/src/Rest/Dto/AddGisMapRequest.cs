/*
 * Request body carrying one map as "map"; Newtonsoft rejects the body if that key is missing or
 * null.
 */
using System.Diagnostics.CodeAnalysis;

using Newtonsoft.Json;

namespace VideoOS.EventServer.GisMap.Rest.Dto
{
    [SuppressMessage("ReSharper", "ClassNeverInstantiated.Global")]
    public class AddGisMapRequest
    {
        [JsonProperty("map", Required = Required.Always)]
        public GisMapDto Map { get; set; }
    }
}
