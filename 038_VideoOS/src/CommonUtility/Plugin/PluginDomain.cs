/*
 * Hosts one plugin assembly inside its own AppDomain, so the plugin can be dropped by unloading
 * that domain. LoadAssembly first unloads any earlier domain. It then builds a new domain whose
 * probing paths cover the caller's directory and the plugin's directory, creates a PluginAssembly
 * inside it, and passes the load request and shadow-copy setting to that object. File-change
 * events from the inner object are raised again with this object as sender. Unload, also reached
 * through Dispose, removes this instance from PluginManager's list and tears the domain down; most
 * properties read through to the inner object.
 */
using System;
using System.IO;
using System.Reflection;

namespace VideoOS.CommonUtility.Plugin
{
    /// <summary>
    /// Summary description for PluginDomain.
    /// </summary>
    internal class PluginDomain : MarshalByRefObject, IPluginAssembly, IDisposable
    {
        /// <summary>
        /// Object created inside domain; it and domain are set together on load and cleared
        /// together on unload.
        /// </summary>
        private PluginAssembly assembly;
        private AppDomain domain;
        /// <summary>
        /// Only copied to the inner object during LoadAssembly, so changing ShadowCopy later has no
        /// effect on an already loaded plugin.
        /// </summary>
        private bool useShadowCopy;

        #region Constructor
        public PluginDomain()
        {
            useShadowCopy = false;
        }
        #endregion Constructor

        #region AssemblyFileChanged
        public event FileSystemEventHandler AssemblyFileChanged;
        #endregion AssemblyFileChanged

        #region Load/unload
        public void LoadAssembly(string AssemblyFile, Type PluginInterfaceType, bool createFileWatcher)
        {
            if (!File.Exists(AssemblyFile))
                throw new FileNotFoundException("Assembly not found: " + AssemblyFile, AssemblyFile);

            // Reloading the same instance first releases the previous domain; this also removes
            // the instance from PluginManager's list.
            Unload();
            string AssemblyDirectory = Path.GetDirectoryName(AssemblyFile);

            AppDomainSetup domaininfo = new AppDomainSetup();

            domaininfo.ApplicationName = "OBVITO.Plugins";
            domaininfo.ApplicationBase = Path.GetDirectoryName(Assembly.GetCallingAssembly().Location);
            domaininfo.PrivateBinPath = domaininfo.ApplicationBase; // Need access to the rest of the system

            // Add path to plugin itself to be able to load all of plugin - private asseblies and all.
            domaininfo.PrivateBinPath = domaininfo.PrivateBinPath + ";" + Path.GetDirectoryName(AssemblyFile);
            // Any non-null value here makes the runtime probe only PrivateBinPath, leaving out
            // ApplicationBase; the base directory is still found because it was put into
            // PrivateBinPath above.
            domaininfo.PrivateBinPathProbe = domaininfo.ApplicationBase;

            string MyPath = this.GetType().Assembly.Location;
            // A GUID with dashes removed gives each load a distinct domain name: "PluginManager."
            // followed by 32 hex digits.
            string sName = "PluginManager." + Guid.NewGuid().ToString().Replace("-", "");

            System.Security.Policy.Evidence ev = AppDomain.CurrentDomain.Evidence;

            domain = AppDomain.CreateDomain(sName, ev, domaininfo);
            string fullyQualifiedTypeName = typeof(PluginAssembly).ToString();

            // The instance is created in the new domain from the same assembly file that contains
            // this class.
            assembly = (PluginAssembly)domain.CreateInstanceFromAndUnwrap(MyPath, fullyQualifiedTypeName);
            assembly.Domain = domain;
            assembly.ShadowCopy = ShadowCopy;

            assembly.LoadAssembly(AssemblyFile, PluginInterfaceType, createFileWatcher);
            // Handler is attached only after a successful load, so a failed load leaves no
            // subscription.
            assembly.AssemblyFileChanged += new FileSystemEventHandler(assembly_AssemblyFileChanged);
        }
        public void Unload()
        {
            PluginManager.RemoveAssemblyFromList(this);
            if (domain != null)
            {
                {
                    // The inner object is told to unload while its domain still exists, because it
                    // cannot be reached after AppDomain.Unload.
                    assembly.Unload();
                    AppDomain.Unload(domain);
                    domain = null;
                    assembly = null;
                    GC.Collect();
                }
            }
        }
        #endregion Load/unload

        #region Properties
        public string FriendlyName
        {
            get
            {
                {
                    // No null check, so this fails when nothing is loaded, unlike Plugins and
                    // AssemblyFile.
                    return assembly.FriendlyName;
                }
            }
            set
            {
                {
                    assembly.FriendlyName = value;
                }
            }
        }

        public bool ShadowCopy
        {
            get
            {
                {
                    return useShadowCopy;
                }
            }
            set
            {
                {
                    useShadowCopy = value;
                }
            }
        }

        public PluginCollection Plugins
        {
            get
            {
                {
                    if (assembly == null)
                        throw new NullReferenceException("No assembly is currently loaded");
                    return assembly.Plugins;
                }
            }
        }


        public string AssemblyFile
        {
            get
            {
                {
                    if (assembly == null)
                        throw new NullReferenceException("No assembly is currently loaded");
                    return assembly.AssemblyFile;
                }
            }
        }

        public string AssemblyLocation
        {
            get
            {
                // Returns an empty string instead of throwing, so it can be read after Unload.
                if (assembly == null)
                    return "";
                else
                    return assembly.AssemblyLocation;
            }
        }
        #endregion Properties

        #region IDisposable Members
        public void Dispose()
        {
            Unload();
        }
        #endregion

        private void assembly_AssemblyFileChanged(object sender, FileSystemEventArgs e)
        {
            // Forwarding is skipped when nobody has subscribed.
            if (AssemblyFileChanged != null)
                AssemblyFileChanged(this, e);
        }
    }
}
