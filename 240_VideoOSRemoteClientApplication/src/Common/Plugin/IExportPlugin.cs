namespace VideoOS.RemoteClient.Application.Common.Plugin
{
    /// <summary>
    /// Marks the kind; implemented by <see cref="PlatformDatabaseExporterPlugin"/>.
    /// </summary>
    public interface IExportPlugin
    {
    }
}
