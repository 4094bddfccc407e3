/*
 * Error message holding a request "id" and an "error" object that is created with the message, so
 * it is not null by default.
 */
using Newtonsoft.Json;

namespace VideoOS.WebRTC.DataModel.Onvif;
    public class OnvifError : OnvifApiMessage
    {
        [JsonProperty("id")]
        public string Id { get; set; } = "";

        [JsonProperty("error")]
        public ErrorParams Error { get; set; } = new ErrorParams();
    }
