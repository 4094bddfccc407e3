/*
 * Wraps the list of access control systems under JSON key "array"; deserialization requires the
 * key but accepts null.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using VideoOS.Platform.AccessControl.Internal.Data;

namespace VideoOS.EventServer.AccessControl.Plugin.RestService.Dto
{
    public class GetAccessControlSystemsResponse
    {
        [JsonProperty("array", Required = Required.AllowNull)]
        public List<AccessControlSystem> AccessControlSystems { get; set; }
    }
}
