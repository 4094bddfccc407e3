namespace VideoOS.Platform.Data.Speaker
{
    /// <summary>
    /// ClientState is used to signal the current state of the client connection.
    /// </summary>
    internal enum ClientState
    {
        /// <summary>
        /// ErrorDetected is set when some kind of error has been detected.
        /// </summary>
        ErrorDetected = -1,
        /// <summary>
        /// From 0 upward the values follow the life of a speak session: connect, initialise, speak,
        /// then un-initialise. ErrorDetected is -1, outside that sequence, so a check for a value
        /// greater than some state never counts it as progress.
        /// </summary>
        Disconnected = 0,
        NotInitialized = Disconnected,
        Connecting = 1,
        Connected = 2,
        Initializing = 3,
        Initialized = 4,
        BeginningSpeak = 5,
        Speaking = 6,
        EndingSpeak = 7,
        UnInitializing = 8,
        /// <summary>
        /// The names that the desktop client's outgoing audio relay (220) reads: Streaming is a
        /// connected and initialised client, ready to speak; Failed and FinitelyFailed are an error
        /// that this client does not retry by itself.
        /// </summary>
        Streaming = Initialized,
        Failed = ErrorDetected,
        FinitelyFailed = ErrorDetected
    }
}
