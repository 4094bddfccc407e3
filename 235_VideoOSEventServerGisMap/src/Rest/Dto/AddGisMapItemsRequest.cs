/*
 * Request body for adding map items, where "items" must be present. Success returns an empty
 * response object.
 */
using Newtonsoft.Json;
using VideoOS.EventServer.Common.RestApi.Services;

namespace VideoOS.EventServer.GisMap.Rest.Dto
{
    public class AddGisMapItemsRequest
    {
        /// <summary>
        /// The items to add
        /// </summary>
        [JsonProperty("items", Required = Required.Always)]
        public GisMapItemDto[] Items { get; set; }
    }

    public class AddGisMapItemsResponse
    {
    }
}
