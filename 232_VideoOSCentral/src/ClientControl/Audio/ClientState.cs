namespace VideoOS.Central.ClientControl.Audio
{
    /// <summary>
    /// The states of an outgoing audio client, from a freshly constructed (Idle) client through
    /// connecting, initializing and speaking to disconnecting.
    /// </summary>
    public enum ClientState
    {
        ErrorDetected = -1,
        Idle = 0,
        Disconnected,
        Connecting,
        Connected,
        Initializing,
        Initialized,
        BeginningSpeak,
        Speaking,
        EndingSpeak,
        UnInitializing
    }
}
