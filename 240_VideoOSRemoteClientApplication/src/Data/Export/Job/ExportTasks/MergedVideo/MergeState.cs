namespace VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.MergedVideo
{
    /// <summary>
    /// The steps of a merged video export, as reported to its listeners.
    /// </summary>
    public enum MergeState
    {
        Started,
        EncodingStarted,
        EncodingCompleted,
        Finished,
        Error
    }
}
