/*
 * Adds the JSON-RPC "method" name to the base message; it is empty until set.
 */
using Newtonsoft.Json;

namespace VideoOS.WebRTC.DataModel.Onvif;
    public class SignalingRequest : OnvifApiMessage
    {
        [JsonProperty("method")]
        public string Method { get; set; } = "";
    }
