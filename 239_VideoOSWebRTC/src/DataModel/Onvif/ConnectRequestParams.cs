/*
 * Parameters of a connect request, mapped to lowercase Newtonsoft JSON names: ICE servers, stream
 * id, optional playback time, gap skipping and speed, and the authorization and peer strings.
 */
using Newtonsoft.Json;

namespace VideoOS.WebRTC.DataModel.Onvif;

public class ConnectRequestParams
{
    [JsonProperty("iceServers")]
    public List<IceServerParameter> IceServers { get; set; }
    
    [JsonProperty("streamID")]
    public string StreamID { get; set; }
    
    [JsonProperty("playbackTime")]
    public DateTime? PlaybackTime { get; set; }
    
    [JsonProperty("skipGaps")]
    public bool? SkipGaps { get; set; }
    
    [JsonProperty("playbackSpeed")]
    public double? PlaybackSpeed { get; set; }
    
    /// <summary>
    /// Audio is requested unless a caller sets this to false.
    /// </summary>
    [JsonProperty("includeAudio")]
    public bool IncludeAudio { get; set; } = true;
    
    [JsonProperty("authorization")]
    public string Authorization { get; set; } = "";
    
    [JsonProperty("peer")]
    public string Peer { get; set; } = "";
}
