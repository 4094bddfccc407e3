namespace VideoOS.Recorder
{
    /// <summary>
    /// The pending states mark a recording start or stop that has been asked for but not yet
    /// finished.
    /// </summary>
    internal enum RecordingState
    {
        RecordingStopped,
        RecordingStartPending,
        RecordingInProgress,
        RecordingStopPending,
        /// <summary>
        /// The name under which TableInfo's transitions read the stopped state it starts in.
        /// </summary>
        Initialized = RecordingStopped
    }
}
