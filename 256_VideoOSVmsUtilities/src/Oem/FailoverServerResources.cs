using System;
using System.IO;
using System.Drawing;
using VideoOS.Utilities.OemResource;

namespace VideoOS.Vms.Utilities.Oem
{
    /// <summary>Get failover server resources.</summary>
    public class FailoverServerResources : ApplicationResources, IFailoverServerResources
    {
        /// <summary>Constructor</summary>
        internal FailoverServerResources(OemResourcePackage resourcePackage) : base(resourcePackage)
        {
        }

        /// <summary>Gets the windows service name</summary>
        public string ServiceName { get { return GetResourceString("FailoverServiceName"); } }

        /// <summary>Gets the application name</summary>
        public string ApplicationName { get { return GetResourceString("FailoverApplicationName"); } }

        /// <summary>Gets the configuration filename</summary>
        public string ConfigFileName => "FailoverServerConfig.xml";

        /// <summary>Gets the configuration filepath</summary>
        public string ConfigFilePath => Path.GetFullPath(Path.Combine(CommonApplicationDataFolder, ConfigFileName));

        /// <summary>Gets the common application data folder</summary>
        public string CommonApplicationDataFolder
        {
            get
            {
                // Resolves through the singleton rather than this instance, so the path follows
                // whatever OemResources.Instance currently holds. Example:
                // ProgramData\<CompanyName>\<FailoverInstallDir>.
                return Path.Combine(Path.Combine(Environment.GetFolderPath(
                                                        Environment.SpecialFolder.CommonApplicationData), 
                                                        OemResources.Instance.App.CompanyName), 
                                                        OemResources.Instance.FailoverServer.DefaultInstallDir);                
            }
        }

        /// <summary>Gets the local application data folder</summary>
        public string LocalApplicationDataFolder
        {
            get
            {
                // Same layout as the common folder, but under the per-user local application data
                // folder.
                return Path.Combine(Path.Combine(Environment.GetFolderPath(
                                                        Environment.SpecialFolder.LocalApplicationData), 
                                                        OemResources.Instance.App.CompanyName), 
                                                        OemResources.Instance.FailoverServer.DefaultInstallDir);
            }
        }

        ///<summary>Gets the start menu (program) shortcut displayname for the tray controller.</summary>
        public string StartMenuShortcutTrayControllerDisplayName
        {
            get { return GetResourceString("FailoverStartMenuShortcutTrayControllerDisplayName"); }
        }

        ///<summary>Gets the default installation directory</summary>
        public string DefaultInstallDir
        {
            get { return GetResourceString("FailoverInstallDir"); }
        }

        /// <summary>Gets the secure data folder</summary>
        public string SecureDataFolder
        {
            get
            {
                // A subfolder of the common application data folder, so it changes whenever the
                // company name or install dir resource changes.
                return Path.Combine(CommonApplicationDataFolder, "Secure");
            }
        }

        #region Graphics and images
        ///<summary>Gets the server icon.</summary>
        public Icon FailoverServerIcon { get { return GetResourceIcon("FailoverServerIcon"); } }

        ///<summary>Tray icon representing indeterminate status of the failover server.</summary>
        public Icon TrayIconIndeterminate { get { return GetResourceIcon("FailoverTrayIconIndeterminate"); } }

        ///<summary>Tray icon representing running status of the failover server.</summary>
        public Icon TrayIconRunning { get { return GetResourceIcon("FailoverTrayIconRunning"); } }

        ///<summary>Tray icon representing running status of the failover server but the server service was terminated.</summary>
        public Icon TrayIconRunningDisconnected { get { return GetResourceIcon("FailoverTrayIconRunningDisconnected"); } }

        ///<summary>Tray icon representing starting status of the failover server.</summary>
        public Icon TrayIconStarting { get { return GetResourceIcon("FailoverTrayIconStarting"); } }

        ///<summary>Tray icon representing stopped status of the failover server.</summary>
        public Icon TrayIconStopped { get { return GetResourceIcon("FailoverTrayIconStopped"); } }

        ///<summary>Tray icon representing stopping status of the failover server.</summary>
        public Icon TrayIconStopping { get { return GetResourceIcon("FailoverTrayIconStopping"); } }
        #endregion
    }
}
