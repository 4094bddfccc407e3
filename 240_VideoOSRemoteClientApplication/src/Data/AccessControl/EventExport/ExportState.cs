namespace VideoOS.RemoteClient.Application.Data.AccessControl.EventExport
{
    /// <summary>
    /// The state of an event export.
    /// </summary>
    public enum ExportState
    {
        /// <summary>
        /// Values are explicit, so the numbers stay fixed if members are reordered.
        /// </summary>
        NotStarted = 0,
        InProgress = 1,
        Stopping = 2,
        Stopped = 3,
        Failed = 4,
        Complete = 5,
        CompletedWithErrors = 6,
    }
}
