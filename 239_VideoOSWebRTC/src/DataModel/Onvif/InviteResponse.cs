/*
 * Reply to an invite, with an "id" and a "result" object carrying the answer string. Result is
 * created with the object, so it is not null by default, and "jsonrpc" comes from OnvifApiMessage.
 */
using Newtonsoft.Json;

namespace VideoOS.WebRTC.DataModel.Onvif;
    public class InviteResponse : OnvifApiMessage
    {
        [JsonProperty("result")]
        public InviteResponseParams Result { get; set; } = new InviteResponseParams();

        [JsonProperty("id")]
        public string Id { get; set; } = "";
    }

    public class InviteResponseParams
    {
        [JsonProperty("answer")]
        public string Answer { get; set; } = "";
    }
