/*
 * ICE server entry whose properties serialize as lower-case "urls", "username" and "credential",
 * each an empty string by default.
 */
using Newtonsoft.Json;

namespace VideoOS.WebRTC.DataModel.Onvif;
public class IceServerParameter
{
    [JsonProperty("urls")] public string Urls { get; set; } = "";
    [JsonProperty("username")] public string Username { get; set; } = "";
    [JsonProperty("credential")] public string Credential { get; set; } = "";
}
