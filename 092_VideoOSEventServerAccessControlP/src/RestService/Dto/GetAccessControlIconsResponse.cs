/*
 * Wraps the PNG icon list under JSON key "array"; the key must appear but may be null.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace VideoOS.EventServer.AccessControl.Plugin.RestService.Dto
{
    public class GetAccessControlIconsResponse
    {
        [JsonProperty("array", Required = Required.AllowNull)]
        public List<ACPngIcon> ACPngIcons { get; set; }
    }
}
