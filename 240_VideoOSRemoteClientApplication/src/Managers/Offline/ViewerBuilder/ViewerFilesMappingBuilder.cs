/*
 * Builds the flat list of source-to-destination file mappings for an offline viewer export, in the
 * same ViewerFileMapping form that ViewerFilesCopier.CopyFiles accepts. GetFileMappings collects
 * folder-level mappings from the application, language and plugin builders through
 * GetAllExportMappings. When called for command-line use, it also appends a mapping for every
 * plugin assembly that implements an export interface. The combined list then goes through the
 * same pipeline: mappings with absolute destinations are pruned, folders are expanded into single
 * files, and duplicate destinations are dropped.
 */
#nullable disable

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.RemoteClient.Application.DRARIVEL.Manager;

namespace VideoOS.RemoteClient.Application.Managers.Offline.ViewerBuilder
{
    internal class ViewerFilesMappingBuilder
    {
        /// <summary>
        /// Creates viewer file mappings and filters duplicates
        /// </summary>
        /// <param name="destinationBasePath">absolute base destination path</param>
        /// <param name="relativeMainFolderPath">export with x protect folder (relative to base path)</param>
        /// <param name="mappingExporters">list of file mapping exporters</param>
        ///<param name="isCommandLineUse">if true includes all plugins to be copied to export</param>
        /// <returns></returns>
        public List<ViewerFileMapping> GetFileMappings(string destinationBasePath, string relativeMainFolderPath, IEnumerable<IFileMappingExporter> mappingExporters, bool isCommandLineUse = false)
        {
            // Source paths in the folder mappings are expanded against this directory, which is
            // the running application's base directory.
            var sourceBasePath = new DirectoryInfo(ViewerMappingDefaults.Source.AbsoluteBasePath);
            var absoluteDestinationBasePath = new DirectoryInfo(destinationBasePath);
            // These exclusions are passed only to ApplicationMappingsBuilder, so language and
            // plugin mappings are not filtered by them.
            string[] excludedFilePatterns = { ".log", "Client.exe.mapsuitelicense" };
            // The language mode is fixed here and cannot be changed by any caller.
            LanguageFolderMappingsBuilder.LanguageMode languageMode = LanguageFolderMappingsBuilder.LanguageMode.DefaultAndSelectedLanguage;

            //Determine all file mappings from source into export folder
            List<ViewerMapping> mappings = GetAllExportMappings(relativeMainFolderPath, excludedFilePatterns, languageMode, mappingExporters);
            // The extra plugin mappings are appended before pruning, so they pass through the same
            // pruning, expansion and duplicate removal as all the other mappings.
            if (isCommandLineUse)
            {
                //Changes plugin file mapping to include all plugins instead of just those that exports data
                mappings = LoadPluginsAndFindExportablePlugins(mappings);
            }

            //remove "absolute" paths to ensure relative locations in output folder
            MappingPruner mappingPruner = new MappingPruner();
            List<ViewerMapping> prunedMappings = mappingPruner.RemoveAbsoluteDestinationMappings(mappings);

            //Expand folder mappings to a list of file mappings instead
            MappingExpander mappingExpander = new MappingExpander();
            // Each folder mapping becomes one ViewerFileMapping per matching file, with its
            // relative destination rooted at absoluteDestinationBasePath.
            List<ViewerFileMapping> expandedMappings = mappingExpander.ExpandToFileMappings(sourceBasePath, absoluteDestinationBasePath, prunedMappings);

            //remove duplicated file mappings (i.e. from diff. file patterns or same destination from multiple mappings)
            List<ViewerFileMapping> expandedExportableFileMappingsWithoutDestinationDuplicates = mappingPruner.RemoveDuplicatedDestinationMappings(expandedMappings);

            // Duplicates are removed only after expansion, because two different folder mappings
            // can expand to the same destination file.
            return expandedExportableFileMappingsWithoutDestinationDuplicates;
        }

        /// <summary>
        /// Create all export file mappings from source to destination folders
        /// </summary>
        /// <param name="relativeMainFolderPath"></param>
        /// <param name="excludedFilePatterns"></param>
        /// <param name="languageMode"></param>
        /// <param name="mappingExporters"></param>
        /// <returns></returns>
        private List<ViewerMapping> GetAllExportMappings(string relativeMainFolderPath, string[] excludedFilePatterns, LanguageFolderMappingsBuilder.LanguageMode languageMode, IEnumerable<IFileMappingExporter> mappingExporters)
        {
            // Mixes absolute folders, built from AbsoluteBasePath, with DirectoryInfo objects
            // built from bare relative names such as PluginsRelativePath and RuntimesRelativePath.
            var sourceBasePath = new DirectoryInfo(ViewerMappingDefaults.Source.AbsoluteBasePath);

            DirectoryInfo viewerBaseFolder = new DirectoryInfo(Path.Combine(ViewerMappingDefaults.Source.AbsoluteBasePath, ViewerMappingDefaults.Source.ViewerFolderBasePath));
            var pluginBaseFolder = new DirectoryInfo(ViewerMappingDefaults.Source.PluginsRelativePath);
            var quadaRoBaseFolder = new DirectoryInfo(ViewerMappingDefaults.Source.QuadaRoRelativePath);
            var intelFolderBase = new DirectoryInfo(ViewerMappingDefaults.Source.IntelMfxPluginFolderPath);
            var helpImagesFolderPath = new DirectoryInfo(ViewerMappingDefaults.Source.HelpImagesFolderPath);
            var runtimeFolderBase = new DirectoryInfo(ViewerMappingDefaults.Source.RuntimesRelativePath);
            var resourcesFolderPath = new DirectoryInfo(ViewerMappingDefaults.Source.ResourcesFolderPath);
            // Both plugin source roots are given to the language builder together, and this array
            // is their only use in this method.
            DirectoryInfo[] basePluginFolders = { pluginBaseFolder, quadaRoBaseFolder };

            List<ViewerMapping> mappings = new List<ViewerMapping>();

            //Application mappings
            ApplicationMappingsBuilder appMappingsBuilder = new ApplicationMappingsBuilder();

            // Destination.BasePath is empty, so every destination below is a relative path, which
            // keeps these mappings from being removed by RemoveAbsoluteDestinationMappings.
            string basePath = ViewerMappingDefaults.Destination.BasePath;
            string baseDestinationFolder = Path.Combine(basePath, ViewerMappingDefaults.Destination.ClientFolderBasePath);
            string viewerBaseDestinationFolder = Path.Combine(basePath, ViewerMappingDefaults.Destination.ViewerFolderPath);
            string intelBaseDestination = Path.Combine(basePath, ViewerMappingDefaults.Destination.ApplicationIntelMfxPluginFolderPath);
            string helpImagesFolderPathDestination = Path.Combine(basePath, ViewerMappingDefaults.Destination.HelpImageFolderPath);
            string runtimesFolderBaseDestination = Path.Combine(basePath, ViewerMappingDefaults.Destination.RuntimesFolderPath);
            string resourceBaseDestination = Path.Combine(basePath, ViewerMappingDefaults.Destination.ResourcesFolderPath);

            // Called through the type name, so the appMappingsBuilder instance created above is
            // not used for this call.
            List<ViewerMapping> applicationMappings = ApplicationMappingsBuilder.GetMappings(viewerBaseFolder,
                sourceBasePath,
                intelFolderBase,
                helpImagesFolderPath,
                runtimeFolderBase,
                resourcesFolderPath,
                basePath,
                relativeMainFolderPath,
                viewerBaseDestinationFolder,
                baseDestinationFolder,
                intelBaseDestination,
                helpImagesFolderPathDestination,
                runtimesFolderBaseDestination,
                resourceBaseDestination,
                excludedFilePatterns);
            mappings.AddRange(applicationMappings);

            //Language mappings
            LanguageFolderMappingsBuilder languageFolderMappingsBuilder = new LanguageFolderMappingsBuilder();
            // Language folders are mapped relative to the client folder inside the export.
            string viewerFolderPath = ViewerMappingDefaults.Destination.ClientFolderBasePath;
            List<ViewerMapping> languageMappings = languageFolderMappingsBuilder.GetMappings(sourceBasePath, viewerFolderPath, basePluginFolders, languageMode);
            mappings.AddRange(languageMappings);

            //Plugin mappings from source into export folder
            PluginMappingsBuilder pluginMappingsBuilder = new PluginMappingsBuilder();
            // The plugin builder receives two destinations, the Plugin subfolder and the client
            // folder used for QuadaRo, and the mappingExporters determine which plugins it
            // includes.
            List<ViewerMapping> pluginMappings = pluginMappingsBuilder.GetMappings(sourceBasePath, ViewerMappingDefaults.Source.PluginsRelativePath, ViewerMappingDefaults.Destination.PluginsRelativePath, ViewerMappingDefaults.Destination.QuadaRoRelativePath, mappingExporters);
            mappings.AddRange(pluginMappings);

            // The order is application, then language, then plugin mappings, and overlaps are left
            // for the later duplicate removal.
            return mappings;
        }

        /// <summary>
        /// Adds to the list it is given and returns that same list instance instead of a copy.
        /// </summary>
        private List<ViewerMapping> LoadPluginsAndFindExportablePlugins(List<ViewerMapping> mappings)
        {
            var sourceBasePath = new DirectoryInfo(ViewerMappingDefaults.Source.AbsoluteBasePath);
            DirectoryInfo pluginFolderBase = new DirectoryInfo(Path.Combine(sourceBasePath.FullName, ViewerMappingDefaults.Source.PluginsRelativePath));
            // Only folder names are kept, and this call is outside the try, so an exception from a
            // missing Plugin folder reaches the caller.
            List<string> pluginDirectories = Directory.GetDirectories(pluginFolderBase.FullName).Select(d => new DirectoryInfo(d).Name).ToList();

            foreach (string pluginDirectory in pluginDirectories)
            {
                string pluginBaseFolder = Path.Combine(pluginFolderBase.FullName, pluginDirectory);
                // Expects each plugin assembly to be named after its folder, for example
                // Plugin\Foo\Foo.dll.
                string pluginPath = Path.Combine(pluginBaseFolder, pluginDirectory + ".dll");

                // The empty catch silently skips a plugin if its dll is missing, cannot be loaded,
                // or its types fail to load.
                try
                {
                    Assembly sourceAssembly = Assembly.LoadFrom(pluginPath);
                    // The interface is matched by a substring of its full name, so any interface
                    // whose name contains "IExportPlugin" qualifies, and the code needs no
                    // reference to the interface type.
                    bool isExportPlugin = sourceAssembly.GetTypes().Any(x => x.GetInterfaces().Any(y => y.FullName != null && y.FullName.Contains("IExportPlugin")));
                    if (isExportPlugin && Directory.Exists(pluginBaseFolder))
                    {
                        // This can repeat a plugin already mapped by PluginMappingsBuilder, but
                        // the repeated files are removed after expansion.
                        mappings.Add(new ViewerFolderMapping
                        {
                            DestinationPath = Path.Combine(ViewerMappingDefaults.Destination.PluginsRelativePath, pluginDirectory),
                            SourcePath = pluginBaseFolder,
                            IncludeSubFolders = true // Include all dll- sub supporting plugins
                        });
                    }
                }
                catch
                {
                }
            }

            return mappings;
        }
    }
}
