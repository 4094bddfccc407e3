/*
 * RequestMethod lists the command method names. WebRTCConstants holds the "videoos-commands"
 * string, the JSON keys "method" and "params", and error codes 1 and 2.
 */
namespace VideoOS.WebRTC.DataModel;

public enum RequestMethod
{
    ptzMoveStart,
    ptzMoveStop,
    ptzMove,
    getPresets,
    goToPresets,
    setAux,
}

internal static class WebRTCConstants
{
    public const string VideoOSCommands = "videoos-commands";

    public const string Method = "method";
    public const string Params = "params";

    public const int FormatError = 1;
    public const int ServerError = 2;
}
