/*
 * One ICE candidate in JSON form: the candidate string plus an optional sdpMid and m-line index,
 * which the constructor leaves null when they are omitted.
 */
using Newtonsoft.Json;

namespace VideoOS.WebRTC.DataModel.Onvif;

public class IceCandidate
{
    [JsonProperty("sdpMid")]
    public string? SdpMid { get; set; }
    [JsonProperty("sdpMLineIndex")]
    public int? SdpMLineIndex { get; set; }
    [JsonProperty("candidate")]
    public string Candidate { get; set; } = string.Empty;
    
    public IceCandidate(string candidate, string? sdpMid = null, int? sdpMLineIndex = null)
    {
        Candidate = candidate;
        SdpMid = sdpMid;
        SdpMLineIndex = sdpMLineIndex;
    }
}
