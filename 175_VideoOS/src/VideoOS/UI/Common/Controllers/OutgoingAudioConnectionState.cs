namespace VideoOS.UI.Common.Controllers
{
    /// <summary>
    /// The state of the operator's outgoing audio connection (240's audio controller, 220's relay, the map's and the
    /// audio panel's displays).
    /// </summary>
    public enum OutgoingAudioConnectionState
    {
        Disconnected,
        Connecting,
        Connected,
        Transmitting,
        ConnectFailed,
        Error
    }
}
