/*
 * Response body wrapping one repository envelope as "repository", which must be present and
 * non-null.
 */
using System.Diagnostics.CodeAnalysis;

using Newtonsoft.Json;

namespace VideoOS.EventServer.GisMap.Rest.Dto
{
    [SuppressMessage("ReSharper", "ClassNeverInstantiated.Global")]
    public class GetGisMapRepositoryResponse
    {
        [JsonProperty("repository", Required = Required.Always)]
        public GisMapRepositoryDto Repository { get; set; }
    }
}
