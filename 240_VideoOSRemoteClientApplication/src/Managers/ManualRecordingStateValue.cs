namespace VideoOS.RemoteClient.Application.Managers
{
    /// <summary>
    /// The manual recording state of a camera (<see cref="ManualRecordingState"/>) as the manual recording manager tracks it
    /// and the map plug-ins show it.
    /// </summary>
    public enum ManualRecordingStateValue
    {
        Unknown,
        Retrieving,
        Stopped,
        Starting,
        Started,
        Stopping,
        Unsupported,
        On,
        Off,
        StopPending
    }
}
