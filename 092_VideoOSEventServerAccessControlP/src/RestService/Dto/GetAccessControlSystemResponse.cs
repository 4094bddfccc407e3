/*
 * Wraps one access control system under JSON key "data"; the key must appear but may be null.
 */
using Newtonsoft.Json;
using VideoOS.Platform.AccessControl.Internal.Data;

namespace VideoOS.EventServer.AccessControl.Plugin.RestService.Dto
{
    public class GetAccessControlSystemResponse
    {
        [JsonProperty("data", Required = Required.AllowNull)]
        public AccessControlSystem Data { get; set; }
    }
}
