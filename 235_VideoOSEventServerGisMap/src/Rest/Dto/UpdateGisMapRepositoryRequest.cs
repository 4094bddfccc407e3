/*
 * Request body carrying the repository wrapper as "repository"; Required.Always rejects a missing
 * or null value.
 */
using System.Diagnostics.CodeAnalysis;

using Newtonsoft.Json;

namespace VideoOS.EventServer.GisMap.Rest.Dto
{
    [SuppressMessage("ReSharper", "ClassNeverInstantiated.Global")]
    public class UpdateGisMapRepositoryRequest
    {
        [JsonProperty("repository", Required = Required.Always)]
        public GisMapRepositoryDto Repository { get; set; }
    }
}
