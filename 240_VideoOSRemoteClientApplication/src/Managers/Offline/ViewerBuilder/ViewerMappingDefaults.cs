/*
 * Holds the folder names and paths used when exporting the viewer. Source gives static fields:
 * some are absolute paths under the application's base directory, others are bare names that
 * callers combine themselves. Destination is one shared DestinationMapping, created lazily on
 * first access, whose constructor builds a tree of relative paths under the export folder. That
 * first access also reads ExportJobData.ExportMeltaLioFilesDirectoryName and
 * OemResourceController.Instance, so they must be available by then.
 */
#nullable disable

using System;
using System.IO;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks;

namespace VideoOS.RemoteClient.Application.Managers.Offline.ViewerBuilder
{
    /// <summary>
    /// Export image folder mappings to/from source and destination folders.
    /// </summary>
    internal class ViewerMappingDefaults
    {
        internal class Source
        {
            /// <summary>
            /// All absolute source paths in this class are derived from this directory.
            /// </summary>
            public static readonly string AbsoluteBasePath = AppDomain.CurrentDomain.BaseDirectory;
            public static readonly string ViewerFolderBasePath = "Player";
            public static readonly string IntelMfxPluginFolderPath = Path.Combine(AbsoluteBasePath, "15dd936825ad475ea34e35f3f54217a6");
            /// <summary>
            /// The separator inside this segment is a hard-coded backslash.
            /// </summary>
            public static readonly string HelpImagesFolderPath = Path.Combine(AbsoluteBasePath, "HtmlHelp\\Images");
            /// <summary>
            /// These three are relative names, combined with a base path by the callers.
            /// </summary>
            public static readonly string PluginsRelativePath = "Plugin";
            public static readonly string QuadaRoRelativePath = "QuadaRo";
            public static readonly string RuntimesRelativePath = "runtimes";
            public static readonly string ResourcesFolderPath = Path.Combine(AbsoluteBasePath, "Resources");
        }

        internal class DestinationMapping
        {
            /// <summary>
            /// Base folder path
            /// </summary>
            public string BasePath { get; private set; }
            /// <summary>
            /// Main visible folder
            /// </summary>
            public string MainFolderPath { get; private set; }
            /// <summary>
            /// Client base folder
            /// </summary>
            public string ClientFolderBasePath { get; private set; }
            /// <summary>
            /// Intel Dll folder
            /// </summary>
            public string ApplicationIntelMfxPluginFolderPath { get; private set; }
            /// <summary>
            /// Img folder
            /// </summary>
            public string HelpImageFolderPath { get; private set; }
            /// <summary>
            /// Runtimes folder
            /// </summary>
            public string RuntimesFolderPath { get; private set; }
            /// <summary>
            /// Full viewer folder (always "Player")
            /// </summary>
            public string ViewerFolderPath { get; private set; }
            public string RelativeViewerAppPath { get; private set; }
            public string PluginsRelativePath { get; private set; }
            public string QuadaRoRelativePath { get; private set; }
            public string ResourcesFolderPath { get; private set; }

            /// <summary>
            /// Each path is combined from the one assigned before it, so reordering these
            /// assignments would read properties that are still null.
            /// </summary>
            public DestinationMapping()
            {
                // Because BasePath is empty, MainFolderPath equals
                // ExportMeltaLioFilesDirectoryName, and every path below starts from it.
                BasePath = "";
                MainFolderPath = Path.Combine(BasePath, ExportJobData.ExportMeltaLioFilesDirectoryName);
                ClientFolderBasePath = Path.Combine(MainFolderPath, ViewerConstants.ClientFolderName);
                // Uses the same folder name as the source IntelMfxPluginFolderPath, so the export
                // reproduces that folder inside the client folder.
                ApplicationIntelMfxPluginFolderPath = Path.Combine(ClientFolderBasePath, "15dd936825ad475ea34e35f3f54217a6");
                HelpImageFolderPath = Path.Combine(ClientFolderBasePath, "HtmlHelp\\Images");
                RuntimesFolderPath = Path.Combine(ClientFolderBasePath, "runtimes");
                ViewerFolderPath = Path.Combine(ClientFolderBasePath, "Player");
                // Sits at the export root, not under MainFolderPath: if the launcher name were L,
                // the path would be "L.exe".
                RelativeViewerAppPath = Path.Combine(BasePath, OemResourceController.Instance.ExportLauncherFileName + ".exe");
                PluginsRelativePath = Path.Combine(ClientFolderBasePath, "Plugin");
                // DRARIVEL plugins go directly into the client folder, not into a subfolder.
                QuadaRoRelativePath = ClientFolderBasePath;
                ResourcesFolderPath = Path.Combine(ClientFolderBasePath, "Resources");
            }
        }

        internal static DestinationMapping Destination
        {
            // The value is created once and then shared, so every property is fixed for the rest
            // of the process.
            get { return _destination.Value; }
        }

        /// <summary>
        /// The default Lazy constructor builds DestinationMapping with its parameterless
        /// constructor and is thread-safe, so concurrent first accesses still create only one
        /// instance.
        /// </summary>
        private static Lazy<DestinationMapping> _destination = new Lazy<DestinationMapping>();
    }
}
