/*
 * Collects export file mappings from plugin exporters and rewrites their paths according to where
 * each plugin's assembly lives. For a plugin under the source base, the exporter's mappings are
 * relative to its own folder, and they get the base and the plugin's relative folder added to the
 * source and the non-DRARIVEL destination. For any other plugin, the exporter gets the application
 * folder and only its destinations get the DRARIVEL prefix. An exception from one exporter is
 * logged and that exporter is skipped, so the others still contribute.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

using VideoOS.RemoteClient.Application;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.Common.Telemetry;

using Microsoft.Extensions.Logging;
using VideoOS.RemoteClient.Application.DRARIVEL.Manager;

namespace VideoOS.RemoteClient.Application.Managers.Offline.ViewerBuilder
{
    class PluginMappingsBuilder
    {
        private readonly ILogger _logger = VideoOS.Common.Telemetry.Telemetry.ProcessLoggerFactoryInstance.CreateLogger("Client");

        internal List<ViewerMapping> GetMappings(DirectoryInfo applicationBaseDir, string relativeSourceBasePath, string relativeNonDrarivelDestinationBasePath, string relativeDrarivelDestinationBasePath, IEnumerable<IFileMappingExporter> mappingExporters)
        {
            List<ViewerMapping> mappings = new List<ViewerMapping>();

            PathHelper pathHelper = new PathHelper();
            // Declared outside the loop so the catch block can report the plugin folder in its log
            // entry.
            DirectoryInfo thisPluginDir = null;
            DirectoryInfo sourceBaseDir = new DirectoryInfo(Path.Combine(applicationBaseDir.FullName, relativeSourceBasePath));
            foreach (IFileMappingExporter mappingExporter in mappingExporters)
            {
                try
                {
                    thisPluginDir = GetPluginDir(mappingExporter);
                    // Decides where the plugin lives by comparing lowercased path prefixes, so
                    // differences in letter case do not matter.
                    if (thisPluginDir.FullName.ToLower(CultureInfo.InvariantCulture).StartsWith(sourceBaseDir.FullName.ToLower(CultureInfo.InvariantCulture)))
                    {
                        List<ViewerMapping> pluginMappings = mappingExporter.GetExportFileMappings(thisPluginDir);
                        string thisPluginRelativeSourcePath = pathHelper.GetRelativePath(sourceBaseDir.FullName, thisPluginDir.FullName);
                        // Example: base "Plugins", plugin folder "C:\App\Plugins\Foo" and mapping
                        // "x.dll" give source "Plugins\Foo\x.dll" and destination
                        // "<nonDrarivel>\Foo\x.dll".
                        PrefixMappingsWithPluginDir(pluginMappings, relativeSourceBasePath, thisPluginRelativeSourcePath, relativeNonDrarivelDestinationBasePath);
                        mappings.AddRange(pluginMappings);
                    } else
                    {
                        // Plugins from elsewhere get paths relative to the application folder.
                        // They are placed only under the DRARIVEL destination prefix.
                        List<ViewerMapping> pluginMappings = mappingExporter.GetExportFileMappings(applicationBaseDir);
                        PrefixMappingsWithDrarivelPluginDir(pluginMappings, relativeDrarivelDestinationBasePath);
                        mappings.AddRange(pluginMappings);
                    }
                }
                catch (Exception ex)
                {
                    string pluginPath = thisPluginDir != null ? thisPluginDir.FullName : "Unknown plugin path";
                    _logger.LogError(ex, "Exception occurred while mapping Player files for plugin: {PluginPath} - {ExceptionType} - {ExceptionMessage}", pluginPath, ex.GetType().Name, ex.Message);
                }
            }

            return mappings;
        }

        private DirectoryInfo GetPluginDir(IFileMappingExporter mappingBuilder)
        {
            // Locates the plugin from the file of the module that defines the exporter's runtime
            // type, not from the interface or the caller.
            Type pluginType = mappingBuilder.GetType();
            Module module = pluginType.Module;
            FileInfo fileInfo = new FileInfo(module.FullyQualifiedName);
            DirectoryInfo thisPluginDir = fileInfo.Directory;

            return thisPluginDir;
        }

        private void PrefixMappingsWithPluginDir(List<ViewerMapping> mappings, string relativeSourceBasePath, string relativeSourcePath, string relativeDestinationBasePath)
        {
            PathHelper pathHelper = new PathHelper();
            foreach (ViewerMapping mapping in mappings)
            {
                // Builds relative base, plugin subfolder and the exporter's own path into one
                // path; if the exporter gives a rooted path, Path.Combine keeps only that rooted
                // path.
                mapping.SourcePath = Path.Combine(relativeSourceBasePath, relativeSourcePath, mapping.SourcePath);
                mapping.DestinationPath = Path.Combine(relativeDestinationBasePath, relativeSourcePath, mapping.DestinationPath);
            }
        }
        /// <summary>
        /// Only destinations get a prefix; sources stay relative to the application folder that was
        /// passed to the exporter.
        /// </summary>
        private void PrefixMappingsWithDrarivelPluginDir(List<ViewerMapping> mappings, string destinationPrefix)
        {
            foreach (ViewerMapping mapping in mappings)
            {
                mapping.DestinationPath = Path.Combine(destinationPrefix, mapping.DestinationPath);
            }
        }
    }
}
