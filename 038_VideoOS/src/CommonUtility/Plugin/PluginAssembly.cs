using System;
using System.IO;
using System.Reflection;

namespace VideoOS.CommonUtility.Plugin
{
    /// <summary>
    /// Loads one plug-in assembly into the domain it lives in and creates its plug-ins.
    /// PluginDomain creates it inside a new domain and talks to it through a proxy.
    /// </summary>
    internal class PluginAssembly : MarshalByRefObject, IPluginAssembly
    {
        private readonly PluginCollection plugins = new PluginCollection();
        private Assembly assembly;
        private FileSystemWatcher fileWatcher;

        public event FileSystemEventHandler AssemblyFileChanged;

        /// <summary>
        /// The domain that holds this object, when PluginDomain created one for it.
        /// </summary>
        public AppDomain Domain { get; set; }

        /// <summary>
        /// When set before LoadAssembly, the assembly is loaded from a copy of the file's bytes, so
        /// the file itself is not locked and can be replaced while the plug-in runs.
        /// </summary>
        public bool ShadowCopy { get; set; }

        public string FriendlyName { get; set; }

        public string AssemblyFile { get; private set; }

        /// <summary>
        /// Where the loaded assembly came from; empty for a shadow copy, which has no file.
        /// </summary>
        public string AssemblyLocation
        {
            get { return assembly == null ? "" : assembly.Location; }
        }

        public PluginCollection Plugins
        {
            get { return plugins; }
        }

        public void LoadAssembly(string AssemblyFile, Type PluginInterfaceType, bool createFileWatcher)
        {
            this.AssemblyFile = AssemblyFile;
            assembly = ShadowCopy ? Assembly.Load(File.ReadAllBytes(AssemblyFile)) : Assembly.LoadFrom(AssemblyFile);

            foreach (Type type in assembly.GetExportedTypes())
            {
                if (type.IsClass && !type.IsAbstract && PluginInterfaceType.IsAssignableFrom(type)
                    && type.GetConstructor(Type.EmptyTypes) != null)
                {
                    plugins.Add(Activator.CreateInstance(type));
                }
            }

            if (createFileWatcher)
            {
                fileWatcher = new FileSystemWatcher(Path.GetDirectoryName(Path.GetFullPath(AssemblyFile)), Path.GetFileName(AssemblyFile));
                fileWatcher.Changed += fileWatcher_Changed;
                fileWatcher.EnableRaisingEvents = true;
            }
        }

        public void Unload()
        {
            if (fileWatcher != null)
            {
                fileWatcher.Dispose();
                fileWatcher = null;
            }
            plugins.Clear();
        }

        /// <summary>
        /// The proxy that PluginDomain holds must stay valid for as long as the domain lives, not
        /// only for the default remoting lease.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }

        private void fileWatcher_Changed(object sender, FileSystemEventArgs e)
        {
            if (AssemblyFileChanged != null)
                AssemblyFileChanged(this, e);
        }
    }
}
