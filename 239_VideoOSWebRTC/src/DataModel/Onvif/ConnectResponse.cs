/*
 * Connect reply: the result holds the session and ICE servers, and the id is serialized as "id".
 */
using Newtonsoft.Json;

namespace VideoOS.WebRTC.DataModel.Onvif;

public class ConnectResponse: OnvifApiMessage
{
    [JsonProperty("result")]
    public ConnectResponseParams Result { get; set; } = new ConnectResponseParams();
    
    [JsonProperty("id")]
    public string Id { get; set; } = "";
}
