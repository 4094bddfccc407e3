using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Xml;

namespace VideoOS.CommonUtility.Plugin
{
    /// <summary>
    /// Loads plug-in assemblies from folders into this domain (PluginAssembly), and hands out the
    /// plug-ins of a given type: the client uses them as its own objects (content types, views,
    /// platform plug-in definitions), which a proxy from another domain could not be.
    /// </summary>
    public static class PluginManager
    {
        /// <summary>
        /// The plug-in definition file that a folder must hold for its assemblies to be loaded
        /// when CheckPluginDefFile is set; its file elements name the assemblies that are loaded.
        /// </summary>
        private const string PluginDefFileName = "plugin.def";

        private static readonly List<IPluginAssembly> assemblies = new List<IPluginAssembly>();

        /// <summary>
        /// When set, an assembly is loaded only if its folder holds a plug-in definition file that
        /// names it: a plug-in's assembly that also stands beside the program loads once, from its folder.
        /// </summary>
        public static bool CheckPluginDefFile { get; set; }

        /// <summary>
        /// Every plug-in of every loaded assembly.
        /// </summary>
        public static ICollection LoadedPlugins
        {
            get { return GetPluginsOfType(typeof(object)); }
        }

        /// <summary>
        /// Loads each assembly in the folder that matches the search pattern and holds a plug-in
        /// of the given type. A folder that does not exist holds no plug-ins; a file that is no
        /// loadable assembly is skipped.
        /// </summary>
        public static void LoadFromFolder(string folder, string searchPattern, Type pluginInterfaceType, bool includeSubFolders, bool createFileWatcher)
        {
            if (!Directory.Exists(folder))
                return;

            SearchOption searchOption = includeSubFolders ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly;
            foreach (string file in Directory.GetFiles(folder, searchPattern, searchOption))
            {
                if (CheckPluginDefFile && !IsNamedInPluginDefFile(file))
                    continue;

                PluginAssembly pluginAssembly = new PluginAssembly();
                try
                {
                    pluginAssembly.LoadAssembly(file, pluginInterfaceType, createFileWatcher);
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(string.Format("Plugin assembly {0} not loaded. Error: {1}", file, ex.Message));
                    pluginAssembly.Unload();
                    continue;
                }

                // An assembly without plug-ins of the type is not kept.
                if (pluginAssembly.Plugins.Count == 0)
                {
                    pluginAssembly.Unload();
                    continue;
                }
                lock (assemblies)
                {
                    assemblies.Add(pluginAssembly);
                }
            }
        }

        private static bool IsNamedInPluginDefFile(string file)
        {
            string pluginDefFile = Path.Combine(Path.GetDirectoryName(file), PluginDefFileName);
            if (!File.Exists(pluginDefFile))
                return false;
            XmlDocument pluginDef = new XmlDocument();
            pluginDef.Load(pluginDefFile);
            foreach (XmlElement fileElement in pluginDef.GetElementsByTagName("file"))
            {
                if (string.Equals(fileElement.GetAttribute("name"), Path.GetFileName(file), StringComparison.OrdinalIgnoreCase))
                    return true;
            }
            return false;
        }

        public static PluginCollection GetPluginsOfType(Type type)
        {
            return GetPluginsOfType(type, false);
        }

        /// <summary>
        /// The loaded plug-ins that are instances of the type; with exactType only those whose own
        /// type is the type itself.
        /// </summary>
        public static PluginCollection GetPluginsOfType(Type type, bool exactType)
        {
            PluginCollection result = new PluginCollection();
            lock (assemblies)
            {
                foreach (IPluginAssembly pluginAssembly in assemblies)
                {
                    foreach (object plugin in pluginAssembly.Plugins)
                    {
                        if (exactType ? plugin.GetType() == type : type.IsInstanceOfType(plugin))
                            result.Add(plugin);
                    }
                }
            }
            return result;
        }

        internal static void RemoveAssemblyFromList(IPluginAssembly pluginAssembly)
        {
            lock (assemblies)
            {
                assemblies.Remove(pluginAssembly);
            }
        }
    }
}
