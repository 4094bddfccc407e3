/*
 * JSON error payload with an optional session, a message and a code; the code is a string that
 * defaults to "1000".
 */
using Newtonsoft.Json;

namespace VideoOS.WebRTC.DataModel.Onvif;

public class ErrorParams
{
    [JsonProperty("session")]
    public string? Session { get; set; }
    
    [JsonProperty("message")]
    public string Message { get; set; } = "";
    
    [JsonProperty("code")]
    public string Code { get; set; } = "1000";
}
