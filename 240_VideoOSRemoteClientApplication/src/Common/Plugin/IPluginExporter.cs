namespace VideoOS.RemoteClient.Application.Common.Plugin
{
    /// <summary>
    /// A plug-in whose kind is included in exports (the exported project lists it).
    /// </summary>
    public interface IPluginExporter : IPlugin
    {
        bool IncludeInExport { get; }
    }
}
