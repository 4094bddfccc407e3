using System;
using System.IO;
using System.Drawing;
using System.Security.AccessControl;
using System.Globalization;
using VideoOS.Utilities.OemResource;
using VideoOS.Vms.Utilities.Properties;

namespace VideoOS.Vms.Utilities.Oem
{
    /// <summary>Get server and recordingserver specific resources.</summary>
    public class ServerResources : ApplicationResources, IServerResources
    {
        /// <summary>Constructor</summary>
        internal ServerResources(OemResourcePackage resourcePackage): base(resourcePackage)
        {
        }

        ///<summary>Gets the configuration file path (serverconfig.xml).</summary>
        public string ConfigFilePath => Path.GetFullPath(Path.Combine(CommonApplicationDataFolder, ConfigFileName));

        /// <summary>Gets the configuration filename</summary>
        public string ConfigFileName => "ServerConfig.xml";

        /// <summary>
        /// Name of the IIS web application taken from the package.
        /// </summary>
        public string IISWebApplicationName { get { return GetResourceString("ServerIISWebApplicationName"); } }

        /// <summary>
        /// Windows service name for the server, taken from the package.
        /// </summary>
        public string ServiceName { get { return GetResourceString("ServerServiceName"); } }

        /// <summary>
        /// Every "VERSION" substring is replaced, including one inside other words in the resource
        /// text.
        /// </summary>
        public string FullName { get { return GetResourceString("ServerFullName").Replace("VERSION", Version); } }

        ///<summary>Gets the default installation directory for server.</summary>
        public string DefaultInstallDir
        {
            get { return GetResourceString("ServerInstallDir"); }
        }

        ///<summary>Gets the old default installation directory for server.</summary>
        public string OldDefaultInstallDir
        {
            get { return GetResourceString("OldServerProgramFolderName"); }
        }

        ///<summary>Gets the server desktop shortcut displayname.</summary>
        public string DesktopShortcutDisplayName
        {
            get { return GetResourceString("ServerDesktopShortcutDisplayName"); }
        }

        ///<summary>Gets the start menu (program) shortcut displayname for the tray controller.</summary>
        public string StartMenuShortcutTrayControllerDisplayName
        {
            get { return GetResourceString("ServerStartMenuShortcutTrayControllerDisplayName"); } 
        }

        ///<summary>Gets the "server" part of IntegrationConnectionPassword.</summary>
        public string ICPApplicationName
        {
            get { return GetResourceString("ICPApplicationName"); }
        }

        /// <summary>
        /// Comment text shown in the Windows Add/Remove Programs entry.
        /// </summary>
        public string AddRemoveProgramComment
        {
            get { return GetResourceString("ServerAddRemoveProgramComment"); }
        }

        ///<summary>Gets the server application name.</summary>
        public string ApplicationName { get { return GetResourceString("ServerApplicationName"); } }

        ///<summary>Gets the server application name simple including company name</summary>
        public string ApplicationNameSimple { get { return GetResourceString("ServerApplicationNameSimple"); } }

        #region Graphics and images
        ///<summary>Gets the license change icon.</summary>
        public Icon ChangeLicenseIcon { get { return GetResourceIcon("ChangeLicenseIcon"); } }

        ///<summary>Gets the server address change icon.</summary>
        public Icon ChangeSqlAddressIcon { get { return GetResourceIcon("ChangeSqlAddressIcon"); } }

        ///<summary>Gets the server icon.</summary>
        public Icon ServerIcon { get { return GetResourceIcon("ServerIcon"); } }

        ///<summary>Gets the tray icon representing indeterminate status of the server.</summary>
        public Icon TrayIconIndeterminate { get { return GetResourceIcon("ServerTrayIconIndeterminate"); } }

        ///<summary>Gets the tray icon representing running status of the server.</summary>
        public Icon TrayIconRunning { get { return GetResourceIcon("ServerTrayIconRunning"); } }

        ///<summary>Gets the tray icon representing starting status of the server.</summary>
        public Icon TrayIconStarting { get { return GetResourceIcon("ServerTrayIconStarting"); } }

        ///<summary>Gets the tray icon representing stopped status of the server.</summary>
        public Icon TrayIconStopped { get { return GetResourceIcon("ServerTrayIconStopped"); } }

        ///<summary>Gets the tray icon representing stopping status of the server.</summary>
        public Icon TrayIconStopping { get { return GetResourceIcon("ServerTrayIconStopping"); } }
        #endregion

        #region Other

        ///<summary>Gets the registry subpath to software registry/configuration part, SOFTWARE_COMPANYNAME_PRODUCTNAME.</summary>
        public string RegistrySubPath
        {
            get
            {
                return String.Format(CultureInfo.InvariantCulture,
                    "SOFTWARE\\{0}\\{1}",
                    OemResources.Instance.App.CompanyName,
                    this.ApplicationNameSimple);
            }
        }

        ///<summary>Gets the registry subpath to version specific software registry/configuration part, SOFTWARE_COMPANYNAME_PRODUCTNAME_MAJORVERSION.MINORVERSION.</summary>
        public string RegistrySubPathVersioned
        {
            get
            {
                // Major and minor come from the build, not the package. Example: major 3, minor 1
                // gives SOFTWARE\<Company>\<AppSimple>\3.1.
                return String.Format(CultureInfo.InvariantCulture,
                    "SOFTWARE\\{0}\\{1}\\{2}.{3}",
                    OemResources.Instance.App.CompanyName,
                    this.ApplicationNameSimple,
                    BuildInfo.Major,
                    BuildInfo.Minor);
            }
        }

        ///<summary>Gets the registry key name for local machine configuration part, HKEY_LOCAL_MACHINE\SOFTWARE_COMPANYNAME_PRODUCTNAME</summary>
        public string LocalMachineRegistryPath
        {
            get
            {
                return String.Format(CultureInfo.InvariantCulture,
                    "HKEY_LOCAL_MACHINE\\{0}",
                    this.RegistrySubPath);
            }
        }

        ///<summary>Gets the registry key name for current user configuration part, HKEY_CURRENT_USER\SOFTWARE_COMPANYNAME_PRODUCTNAME</summary>
        public string CurrentUserRegistryPath
        {
            get
            {
                return String.Format(CultureInfo.InvariantCulture,
                    "HKEY_CURRENT_USER\\{0}",
                    this.RegistrySubPath);
            }
        }

        ///<summary>Gets the server application data common folder (programdata\companyname\productname\serverconfig.xml etc.).</summary>
        public string CommonApplicationDataFolder
        {
            get
            {
                // Uses the server install dir resource as the product folder under
                // ProgramData\<Company>.
                return System.IO.Path.Combine(System.IO.Path.Combine(System.Environment.GetFolderPath(
                                                        System.Environment.SpecialFolder.CommonApplicationData),
                                                        OemResources.Instance.App.CompanyName),
                                                        OemResources.Instance.Server.DefaultInstallDir);
            }
        }

            ///<summary>Gets the server application data local folder (appdata\local\companyname\productname\serverconfig.xml etc.).</summary>
        public string LocalApplicationDataFolder
        {
            get
            {
                return System.IO.Path.Combine(System.IO.Path.Combine(System.Environment.GetFolderPath(
                                                        System.Environment.SpecialFolder.LocalApplicationData),
                                                        OemResources.Instance.App.CompanyName),
                                                        OemResources.Instance.Server.DefaultInstallDir);
            }
        }

        /// <summary>Gets the online activation url if any. Should end with slash /</summary>
        /// <returns>null if none or invalid string</returns>
        public Uri OnlineActivationUrl
        {
            get
            {
                // The resource is read twice; an empty value and a malformed URI both yield null
                // rather than an exception.
                if (string.IsNullOrEmpty(GetResourceString("ManagerOnlineActivationUrl")))
                    return null;
                try
                {
                    return new Uri(GetResourceString("ManagerOnlineActivationUrl"));
                }
                catch (System.UriFormatException)
                {
                    return null;
                }
            }
        }

        #endregion
    }
}
