namespace VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.MergedVideo
{
    /// <summary>
    /// The frame rates of a merged video export.
    /// </summary>
    public enum FramesPerSecond
    {
        fps15,
        fps24,
        fps30,
        fps60
    }
}
