/*
 * Shared string constants for signaling: the JSON-RPC version, the method names used in the
 * "method" field, and error codes. The error codes are strings such as "1000", not integers, so
 * they must be compared and written as strings.
 */
namespace VideoOS.WebRTC.DataModel.Onvif;

public static class OnvifConstants {
    public const string JsonRpcProtocolVersion = "2.0";
    // Methods
    public const string ConnectMethod = "connect";
    public const string RegisterMethod = "register";
    public const string InviteMethod = "invite";
    public const string TrickleMethod = "trickle";
    public const string ErrorMethod = "error";
    
    // Error codes
    public const string ErrorCodeUnknownError = "1000";
    public const string ErrorCodeInsufficientResources = "1001";
    public const string ErrorCodePeerDisconnected = "1002";
    public const string ErrorCodeMalformedCandidate = "1003";
}
