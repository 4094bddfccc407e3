namespace VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.MergedVideo
{
    /// <summary>
    /// The output resolutions of a merged video export.
    /// </summary>
    public enum Resolutions
    {
        HD,
        FullHD,
        UHD4k,
        SD
    }
}
