/*
 * Reply envelope whose Type defaults to "response" and ApiVersion to "1.0"; Data and Error are
 * untyped and may be null.
 */
namespace VideoOS.WebRTC.DataModel.Commands;
public class Response
{
    public string ApiVersion { get; set; } = "1.0";
    public string? Method { get; set; }
    public bool Success { get; set; }
    public object? Data { get; set; }
    public object? Error { get; set; }
    public string Type { get; set; } = "response";
}
