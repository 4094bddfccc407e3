/*
 * Register reply in which the outer "id" and the "id" inside the "result" object are separate
 * fields, both empty by default.
 */
using Newtonsoft.Json;

namespace VideoOS.WebRTC.DataModel.Onvif;
    public class RegisterResponse : OnvifApiMessage
    {
        [JsonProperty("result")]
        public RegisterResponseParams Result { get; set; } = new RegisterResponseParams();

        [JsonProperty("id")]
        public string Id { get; set; } = "";
    }

    public class RegisterResponseParams
    {
        [JsonProperty("id")]
        public string Id { get; set; } = "";
    }
