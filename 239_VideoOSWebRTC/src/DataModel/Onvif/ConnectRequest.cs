/*
 * Signaling request that carries connect parameters and a string id, serialized by Newtonsoft
 * under "params" and "id".
 */
using Newtonsoft.Json;
using VideoOS.WebRTC.Core.Net;

namespace VideoOS.WebRTC.DataModel.Onvif;

public class ConnectRequest: SignalingRequest
{
    [JsonProperty("params")]
    public ConnectRequestParams Params { get; set; } = new ConnectRequestParams();
    
    [JsonProperty("id")]
    public string Id { get; set; } = "";
}
