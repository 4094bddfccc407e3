using System;

namespace VideoOS.CommonUtility.Plugin
{
    /// <summary>
    /// One loaded plug-in assembly and the plug-ins created from it. PluginAssembly loads into the
    /// domain it lives in; PluginDomain puts a PluginAssembly into a domain of its own.
    /// </summary>
    internal interface IPluginAssembly
    {
        /// <summary>
        /// Loads the file and creates one instance of each public class that implements or derives
        /// from PluginInterfaceType.
        /// </summary>
        void LoadAssembly(string AssemblyFile, Type PluginInterfaceType, bool createFileWatcher);

        PluginCollection Plugins { get; }
    }
}
