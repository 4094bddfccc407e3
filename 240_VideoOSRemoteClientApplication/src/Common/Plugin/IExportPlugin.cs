using System.Collections.Generic;
using VideoOS.Platform.Data;

namespace VideoOS.RemoteClient.Application.Common.Plugin
{
    /// <summary>
    /// A plug-in that gives the exporters of an export job (implemented by <see cref="PlatformDatabaseExporterPlugin"/>
    /// and the bookmark export writer).
    /// </summary>
    public interface IExportPlugin : IPlugin
    {
        IList<IExporter> CreateExporters(IExporterSettings settings);
    }
}
