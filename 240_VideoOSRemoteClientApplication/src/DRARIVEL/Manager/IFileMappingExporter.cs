using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using VideoOS.Platform;
using VideoOS.Platform.Background;
using VideoOS.Platform.Client;
using VideoOS.Platform.Client.Hid;
using VideoOS.Platform.Search;
using VideoOS.RemoteClient.Application.Common.Plugin;

namespace VideoOS.RemoteClient.Application.DRARIVEL.Manager
{
    /// <summary>
    /// Implemented by <see cref="PlatformDatabaseExporterFiles"/>.
    /// </summary>
    public interface IFileMappingExporter : Common.Plugin.IExporter
    {
        List<ViewerMapping> GetExportFileMappings(DirectoryInfo sourceBaseDir);
    }
}
