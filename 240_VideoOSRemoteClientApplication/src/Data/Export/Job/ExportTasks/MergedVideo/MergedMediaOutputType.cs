namespace VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.MergedVideo
{
    /// <summary>
    /// The container of a merged video export.
    /// </summary>
    public enum MergedMediaOutputType
    {
        MP4,
        MKV
    }
}
