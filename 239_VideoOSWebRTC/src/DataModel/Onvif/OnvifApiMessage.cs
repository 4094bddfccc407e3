/*
 * Base type for the JSON-RPC messages, writing "jsonrpc" as "2.0" by default. That literal matches
 * OnvifConstants.JsonRpcProtocolVersion, so the two must change together. ApiVersion stays null
 * unless set and is marked obsolete.
 */
using System;
using Newtonsoft.Json;

namespace VideoOS.WebRTC.DataModel.Onvif;
    public class OnvifApiMessage
    {
        /// <summary>
        /// This is deprecated. Use jsonrpc instead.
        /// </summary>
        [JsonProperty("ApiVersion")]
        [Obsolete("This property is deprecated. Use jsonrpc instead.")]
        public string? ApiVersion { get; set; } = null;

        [JsonProperty("jsonrpc")]
        public string JsonRpc { get; set; } = "2.0";
    }
