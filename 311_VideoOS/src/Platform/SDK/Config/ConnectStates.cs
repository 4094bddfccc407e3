namespace VideoOS.Platform.SDK.Config
{
    /// <summary>
    /// The state of a connection to a server or device (status sessions, audio players).
    /// </summary>
    public enum ConnectStates
    {
        NotConnected,
        TryingToLogOn,
        Connected,
        FailedToConnect,
        Disconnected
    }
}
