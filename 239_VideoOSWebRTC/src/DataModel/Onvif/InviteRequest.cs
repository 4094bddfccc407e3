/*
 * JSON-RPC invite request: an "id", plus a "params" object holding the session and the offer
 * string, both empty by default. The "method" field inherited from SignalingRequest also starts
 * empty, so a sender must set it, for example to OnvifConstants.InviteMethod.
 */
using Newtonsoft.Json;

namespace VideoOS.WebRTC.DataModel.Onvif;
    public class InviteRequest : SignalingRequest
    {
        [JsonProperty("params")]
        public InviteRequestParams Params { get; set; } = new InviteRequestParams();
        [JsonProperty("id")]
        public string Id { get; set; } = "";
    }

    public class InviteRequestParams 
    {
        [JsonProperty("session")]
        public string Session { get; set; } = "";
        [JsonProperty("offer")]
        public string Offer { get; set; } = "";
    }
