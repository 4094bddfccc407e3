/*
 * Wraps the access control plugin list under JSON key "array"; deserialization requires the key
 * but accepts a null value.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using VideoOS.Platform.AccessControl.Internal.Data;

namespace VideoOS.EventServer.AccessControl.Plugin.RestService.Dto
{
    public class GetAccessControlPluginsResponse
    {
        [JsonProperty("array", Required = Required.AllowNull)]
        public List<AccessControlPlugin> AccessControlPlugins { get; set; }
    }
}
