namespace VideoOS.RemoteClient.Application.Common.Plugin
{
    /// <summary>
    /// An exporter that an export plug-in (<see cref="IExportPlugin"/>) gives an export job; the job keeps only those that
    /// are included in the export, and hands each on by what else it implements (data, file mapping, custom settings).
    /// </summary>
    public interface IExporter
    {
        bool IncludeInExport { get; }
    }
}
