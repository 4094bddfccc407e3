namespace VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.MergedVideo
{
    /// <summary>
    /// The quality presets (constant rate factor) of a merged video export.
    /// </summary>
    public enum CRFPreset
    {
        Highest,
        High,
        Medium,
        Low,
        Lowest
    }
}
