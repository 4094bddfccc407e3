namespace VideoOS.ICPDriver.Proxies.Recorder
{
    /// <summary>
    /// The states of an image server client's connection, from connecting through speaking to its
    /// close.
    /// </summary>
    public enum ClientState
    {
        NotConnected,
        Connecting,
        Connected,
        Initializing,
        Initialized,
        BeginningSpeak,
        Speaking,
        EndingSpeak,
        UnInitializing,
        Disconnected,
        ErrorDetected
    }
}
