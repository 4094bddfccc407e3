/*
 * Request body for adding one repository. Json.NET rejects it when "repository" is absent, and the
 * response has no fields.
 */
using Newtonsoft.Json;
using VideoOS.EventServer.Common.RestApi.Services;

namespace VideoOS.EventServer.GisMap.Rest.Dto
{
    public class AddGisMapRepositoryRequest
    {
        /// <summary>
        /// The repository to add
        /// </summary>
        [JsonProperty("repository", Required = Required.Always)]
        public GisMapRepositoryDto Repository { get; set; }
    }

    public class AddGisMapRepositoryResponse
    {
    }
}
