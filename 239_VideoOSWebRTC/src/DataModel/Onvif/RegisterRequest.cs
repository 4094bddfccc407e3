/*
 * Register request in JSON-RPC form: an "id", plus a "params" object whose single "authorization"
 * string defaults to empty. The method name comes from SignalingRequest and is also empty until
 * set.
 */
using Newtonsoft.Json;

namespace VideoOS.WebRTC.DataModel.Onvif;
    public class RegisterRequest :  SignalingRequest
    {
        [JsonProperty("params")]
        public RegisterRequestParams Params { get; set; } = new RegisterRequestParams();

        [JsonProperty("id")]
        public string Id { get; set; } = "";
    }

    public class RegisterRequestParams 
    {
        [JsonProperty("authorization")]
        public string Authorization { get; set; } = "";
    }
