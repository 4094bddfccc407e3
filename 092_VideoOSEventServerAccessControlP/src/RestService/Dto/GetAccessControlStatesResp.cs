/*
 * Wraps access control states under JSON key "array". The list starts empty, and deserialization
 * requires the key while still allowing a null value.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using VideoOS.Platform.AccessControl.Internal.Data;

namespace VideoOS.EventServer.AccessControl.Plugin.RestService.Dto
{
    public class GetAccessControlStatesResp
    {
        /// <summary>
        /// The access control states
        /// </summary>
        [JsonProperty("array", Required = Required.AllowNull)]
        public List<AccessControlState> AccessControlStates { get; set; } = new List<AccessControlState>();
    }
}
