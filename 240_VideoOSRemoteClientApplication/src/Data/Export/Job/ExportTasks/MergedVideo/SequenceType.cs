namespace VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.MergedVideo
{
    /// <summary>
    /// How the clips of a merged video export are put together: one after another, or adaptive.
    /// </summary>
    public enum SequenceType
    {
        Sequential,
        Adaptive
    }
}
