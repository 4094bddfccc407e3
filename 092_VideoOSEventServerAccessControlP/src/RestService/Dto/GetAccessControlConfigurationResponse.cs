/*
 * Wraps one configuration under JSON key "data"; the key must appear but may be null.
 */
using Newtonsoft.Json;

namespace VideoOS.EventServer.AccessControl.Plugin.RestService.Dto
{
    public class GetAccessControlConfigurationResponse
    {
        [JsonProperty("data", Required = Required.AllowNull)]
        public ACConfigurationDto Data { get; set; }
    }
}
