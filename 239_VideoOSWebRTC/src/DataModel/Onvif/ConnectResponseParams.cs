/*
 * Connect result data; the session starts empty and the ICE server list starts empty rather than
 * null.
 */
using Newtonsoft.Json;

namespace VideoOS.WebRTC.DataModel.Onvif;

public class ConnectResponseParams
{
    [JsonProperty("session")]
    public string Session { get; set; } = "";
    
    [JsonProperty("iceServers")]
    public List<IceServerParameter> IceServers { get; set; } = new List<IceServerParameter>();
}
