namespace VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks
{
    /// <summary>
    /// Marks the kind; implemented by <see cref="ExportResultCollection"/>.
    /// </summary>
    public interface IExportResultCollection
    {
    }
}
