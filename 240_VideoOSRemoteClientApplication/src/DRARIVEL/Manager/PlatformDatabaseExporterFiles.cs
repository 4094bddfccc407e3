/*
 * Gathers the folders that hold the assemblies of exportable plugins and turns each one into a
 * folder mapping for the export. GetExportFileMappings calls FindFolders, which walks every plugin
 * definition from EnvironmentManager. It keeps only definitions marked for export whose entry in
 * the shared export manager dictionary allows plugin files, and collects the folder of each plugin
 * type's assembly into a set. GetFolder cuts off the last backslash segment, first to get an
 * assembly's folder and then that folder's parent, so the remaining folder name becomes the
 * destination under QuadaRo.
 */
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
    /// Lists plugin folders to copy into the export under QuadaRo, subfolders included.
    /// </summary>
    public class PlatformDatabaseExporterFiles : IFileMappingExporter
    {
        /// <summary>
        /// Keyed by plugin definition Id; a plugin with no entry here, or whose entry has
        /// IncludePluginFilesInExport false, adds no folders. The dictionary is held by reference,
        /// so entries its owner adds after construction are seen on the next FindFolders call.
        /// </summary>
        private Dictionary<Guid, ExportManager> _allExportManagers;

        /// <summary>
        /// Initializes a new instance of the <see cref="PlatformDatabaseExporterFiles"/> class.
        /// </summary>
		public PlatformDatabaseExporterFiles(Dictionary<Guid, ExportManager> allExportManagers)
        {
            _allExportManagers = allExportManagers;
        }

        /// <summary>
        /// Unique id for this export
        /// </summary>
        public Guid Id
        {
            get
            {
			    // NB! Must be different than id for PlatformDatabaseExporterConfig.
	            return new Guid("A5DB2307-9C56-4C01-BAC2-21CFDCEDFA0B");
            }
        }

        /// <summary>
        /// Specify if this export should be included in the export
        /// (this can be changed later interactively in the UI)
        /// </summary>
        public bool IncludeInExport
        {
            get
            {
                // Always true; the value depends on no plugin or state.
                return true;
            }
        }

        /// <summary>
        /// Returns distinct folder paths. Because a HashSet is used, several plugins in one
        /// assembly, or several assemblies in one folder, give a single folder. The set is built
        /// fresh on each call and is empty when no plugin qualifies.
        /// </summary>
        private IEnumerable<string> FindFolders()
        {
            HashSet<string> folders = new HashSet<string>();
            foreach (PluginDefinition pluginDefinition in EnvironmentManager.Instance.AllPluginDefinitions)
            {
                // Both flags must hold: the definition's own IncludeInExport and the matching
                // export manager's IncludePluginFilesInExport.
                if (pluginDefinition.IncludeInExport)
                {
                    // TryGetValue leaves export null when the Id is missing, and the null check
                    // below depends on that.
                    _allExportManagers.TryGetValue(pluginDefinition.Id, out var export);
                    if (export != null && export.IncludePluginFilesInExport)
                    {
                        // Every plugin collection below is handled the same way: a null collection
                        // is skipped, and an empty one adds nothing.
                        if (pluginDefinition.SidePanelPlugins != null)
                        {
                            foreach (SidePanelPlugin plugin in pluginDefinition.SidePanelPlugins)
                            {
                                // The folder comes from the assembly that defines the plugin's
                                // runtime type, not from the definition. For example, a plugin
                                // loaded from C:\Plugins\Foo\Foo.dll adds C:\Plugins\Foo.
                                string path = Assembly.GetAssembly(plugin.GetType()).Location;
                                path = GetFolder(path);
                                folders.Add(path);
                            }
                        }
                        if (pluginDefinition.ViewItemPlugins != null)
                        {
                            foreach (ViewItemPlugin plugin in pluginDefinition.ViewItemPlugins)
                            {
                                string path = Assembly.GetAssembly(plugin.GetType()).Location;
                                path = GetFolder(path);
                                folders.Add(path);
                            }
                        }
                        if (pluginDefinition.BackgroundPlugins != null)
                        {
                            foreach (BackgroundPlugin plugin in pluginDefinition.BackgroundPlugins)
                            {
                                string path = Assembly.GetAssembly(plugin.GetType()).Location;
                                path = GetFolder(path);
                                folders.Add(path);
                            }
                        }
                        if (pluginDefinition.OptionsDialogPlugins != null)
                        {
                            foreach (OptionsDialogPlugin plugin in pluginDefinition.OptionsDialogPlugins)
                            {
                                string path = Assembly.GetAssembly(plugin.GetType()).Location;
                                path = GetFolder(path);
                                folders.Add(path);
                            }
                        }
                        // Search, toolbar, workspace, settings and HID plugins are also collected
                        // here, so their folders are exported even though
                        // PlatformDatabaseExporterConfig.FindPlugins checks only side panel, view
                        // item, background and options dialog plugins.
                        if (pluginDefinition.SearchAgentPlugins != null)
                        {
                            foreach (SearchAgentPlugin plugin in pluginDefinition.SearchAgentPlugins)
                            {
                                string path = Assembly.GetAssembly(plugin.GetType()).Location;
                                path = GetFolder(path);
                                folders.Add(path);
                            }
                        }
                        if (pluginDefinition.SearchToolbarPlugins != null)
                        {
                            foreach (SearchToolbarPlugin plugin in pluginDefinition.SearchToolbarPlugins)
                            {
                                string path = Assembly.GetAssembly(plugin.GetType()).Location;
                                path = GetFolder(path);
                                folders.Add(path);
                            }
                        }
                        if (pluginDefinition.SearchUserControlsPlugins != null)
                        {
                            foreach (SearchUserControlsPlugin plugin in pluginDefinition.SearchUserControlsPlugins)
                            {
                                string path = Assembly.GetAssembly(plugin.GetType()).Location;
                                path = GetFolder(path);
                                folders.Add(path);
                            }
                        }
                        if (pluginDefinition.ViewItemToolbarPlugins != null)
                        {
                            foreach (ViewItemToolbarPlugin plugin in pluginDefinition.ViewItemToolbarPlugins)
                            {
                                string path = Assembly.GetAssembly(plugin.GetType()).Location;
                                path = GetFolder(path);
                                folders.Add(path);
                            }
                        }
                        if (pluginDefinition.WorkSpaceToolbarPlugins != null)
                        {
                            foreach (WorkSpaceToolbarPlugin plugin in pluginDefinition.WorkSpaceToolbarPlugins)
                            {
                                string path = Assembly.GetAssembly(plugin.GetType()).Location;
                                path = GetFolder(path);
                                folders.Add(path);
                            }
                        }
                        if (pluginDefinition.WorkSpacePlugins != null)
                        {
                            foreach (WorkSpacePlugin plugin in pluginDefinition.WorkSpacePlugins)
                            {
                                string path = Assembly.GetAssembly(plugin.GetType()).Location;
                                path = GetFolder(path);
                                folders.Add(path);
                            }
                        }
                        if (pluginDefinition.SettingsPanelPlugins != null)
                        {
                            foreach (SettingsPanelPlugin plugin in pluginDefinition.SettingsPanelPlugins)
                            {
                                string path = Assembly.GetAssembly(plugin.GetType()).Location;
                                path = GetFolder(path);
                                folders.Add(path);
                            }
                        }
                        if (pluginDefinition.HidPlugins != null)
                        {
                            foreach (HidPlugin plugin in pluginDefinition.HidPlugins)
                            {
                                string path = Assembly.GetAssembly(plugin.GetType()).Location;
                                path = GetFolder(path);
                                folders.Add(path);
                            }
                        }
                    }
                }
            }

            // The HashSet has no defined enumeration order, so the order of the mappings built
            // from it may vary between calls.
            return folders;
        }

        private string GetFolder(string fullname)
        {
            // Only a backslash counts as a separator; forward slashes are not treated as one.
            int pos = fullname.LastIndexOf('\\');
            // A path with no backslash comes back unchanged, e.g. "Foo" gives "Foo", while
            // "C:\Plugins\Foo\Foo.dll" gives "C:\Plugins\Foo".
            if (pos < 0)
                return fullname;
            return fullname.Substring(0, pos);
        }

        /// <summary>
        /// Specify which files to export
        /// </summary>
        /// <param name="sourceBaseDir">source directory for the export</param>
        public List<ViewerMapping> GetExportFileMappings(DirectoryInfo sourceBaseDir)
        {
            List<ViewerMapping> mappings = new List<ViewerMapping>();
            // FindFolders has already removed duplicate folders, so each folder gets one mapping.
            IEnumerable<string> pathsToPlugins = FindFolders();
            foreach (string path in pathsToPlugins)
            {
                string folder = GetFolder(path);
                // Takes the last folder name. Example: "C:\Plugins\Foo" has parent "C:\Plugins"
                // and gives "Foo", which maps to "QuadaRo\Foo".
                string current = path.Substring(folder.Length + 1); // plus one for the last seperator
                // The destination is relative and rooted at QuadaRo, while SourcePath keeps the
                // full folder path taken from the assembly location.
                string destinationPath = Path.Combine("QuadaRo", current);
                // IncludeSubFolders puts the whole folder tree under each plugin folder into the
                // mapping, not only its top-level files.
                mappings.Add(new ViewerFolderMapping() { SourcePath = path, DestinationPath = destinationPath, IncludeSubFolders = true });
            }

            return mappings;
        }
    }
}
