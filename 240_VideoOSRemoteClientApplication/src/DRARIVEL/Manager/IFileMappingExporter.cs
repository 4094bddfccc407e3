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

namespace VideoOS.RemoteClient.Application.Common.Plugin
{
    /// <summary>
    /// An exporter that maps its plug-in files into an export viewer; implemented by the database exporter
    /// (DRARIVEL.Manager.PlatformDatabaseExporterFiles) and by plug-ins.
    /// </summary>
    public interface IFileMappingExporter : Common.Plugin.IExporter
    {
        List<ViewerMapping> GetExportFileMappings(DirectoryInfo sourceBaseDir);
    }
}
