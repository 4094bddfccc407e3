/*
 * Supplies Management Server names, file and folder paths, registry paths, icons and an activation
 * address, mostly looked up by key in the resource package given at construction. Paths are built
 * in layers. The data folders combine the system data root, the singleton's company name and the
 * singleton's install directory, and the registry paths build on RegistrySubPath. The activation
 * address turns a missing or malformed value into null instead of throwing.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using VideoOS.Utilities.OemResource;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Resources available for Management Server application product instance.
    /// </summary>
    public class ServerResources : ApplicationResources, IServerResources
    {
        /// <summary>
        /// Only code in this assembly can create it; OemResources builds it from the resources.xml
        /// package.
        /// </summary>
        internal ServerResources(OemResourcePackage resourcePackage) : base(resourcePackage)
        { }

        /// <inheritdoc />
        public string ConfigFilePath
        {
            // Example: company C and install directory D give
            // <CommonApplicationData>\C\D\ServerConfig.xml after GetFullPath.
            get { return Path.GetFullPath(Path.Combine(CommonApplicationDataFolder, ConfigFileName)); }
        }
        
        /// <inheritdoc />
        public string ConfigFileName
        {
            // A fixed name, independent of the resource package.
            get { return "ServerConfig.xml"; }
        }

        /// <inheritdoc />
        public string IISWebApplicationName
        {
            get { return GetResourceString("ServerIISWebApplicationName"); }
        }

        /// <inheritdoc />
        public string ServiceName
        {
            get { return GetResourceString("ServerServiceName"); }
        }

        /// <inheritdoc />
        public string FullName
        {
            // The literal VERSION in the resource text is replaced by the inherited Version.
            get { return GetResourceString("ServerFullName").Replace("VERSION", Version); }
        }

        /// <inheritdoc />
        public string DefaultInstallDir
        {
            get { return GetResourceString("ServerInstallDir"); }
        }

        /// <inheritdoc />
        public string OldDefaultInstallDir
        {
            get { return GetResourceString("OldServerProgramFolderName"); }
        }

        /// <inheritdoc />
        public string DesktopShortcutDisplayName
        {
            get { return GetResourceString("ServerDesktopShortcutDisplayName"); }
        }

        /// <inheritdoc />
        public string StartMenuShortcutTrayControllerDisplayName
        {
            get { return GetResourceString("ServerStartMenuShortcutTrayControllerDisplayName"); }
        }

        /// <inheritdoc />
        public string ICPApplicationName
        {
            get { return GetResourceString("ICPApplicationName"); }
        }
        /// <inheritdoc />
        public string AddRemoveProgramComment
        {
            get { return GetResourceString("ServerAddRemoveProgramComment"); }
        }

        /// <inheritdoc />
        public string ApplicationName
        {
            get { return GetResourceString("ServerApplicationName"); }
        }

        /// <inheritdoc />
        public string ApplicationNameSimple
        {
            // Used as the last segment of RegistrySubPath, taken from this object rather than the
            // singleton.
            get { return GetResourceString("ServerApplicationNameSimple"); }
        }

        /// <inheritdoc />
        public Icon ChangeLicenseIcon
        {
            // Icons are fetched by key through the inherited GetResourceIcon.
            get { return GetResourceIcon("ChangeLicenseIcon"); }
        }

        /// <inheritdoc />
        public Icon ChangeSqlAddressIcon
        {
            get { return GetResourceIcon("ChangeSqlAddressIcon"); }
        }

        /// <inheritdoc />
        public Icon ServerIcon
        {
            get { return GetResourceIcon("ServerIcon"); }
        }

        /// <inheritdoc />
        public Icon TrayIconIndeterminate
        {
            get { return GetResourceIcon("ServerTrayIconIndeterminate"); }
        }

        /// <inheritdoc />
        public Icon TrayIconRunning
        {
            get { return GetResourceIcon("ServerTrayIconRunning"); }
        }

        /// <inheritdoc />
        public Icon TrayIconStarting
        {
            get { return GetResourceIcon("ServerTrayIconStarting"); }
        }

        /// <inheritdoc />
        public Icon TrayIconStopped
        {
            get { return GetResourceIcon("ServerTrayIconStopped"); }
        }

        /// <inheritdoc />
        public Icon TrayIconStopping
        {
            get { return GetResourceIcon("ServerTrayIconStopping"); }
        }

        /// <inheritdoc />
        public string RegistrySubPath
        {
            // The company name comes from the singleton, so with company C and simple name N the
            // result is SOFTWARE\C\N.
            get { return String.Format(CultureInfo.InvariantCulture, @"SOFTWARE\{0}\{1}", OemResources.Instance.App.CompanyName, ApplicationNameSimple); }
        }

        /// <inheritdoc />
        public string RegistrySubPathVersioned
        {
            // Appends the product major and minor numbers; for major 3 and minor 1, the last
            // segment is 3.1.
            get { return String.Format(CultureInfo.InvariantCulture, @"SOFTWARE\{0}\{1}\{2}.{3}", OemResources.Instance.App.CompanyName, ApplicationNameSimple, AssemblyProductInfo.Major, AssemblyProductInfo.Minor); }
        }

        /// <inheritdoc />
        public string LocalMachineRegistryPath
        {
            // Both hive paths only prefix RegistrySubPath, so they change together with it.
            get { return String.Format(CultureInfo.InvariantCulture, @"HKEY_LOCAL_MACHINE\{0}", RegistrySubPath); }
        }

        /// <inheritdoc />
        public string CurrentUserRegistryPath
        {
            get { return String.Format(CultureInfo.InvariantCulture, @"HKEY_CURRENT_USER\{0}", RegistrySubPath); }
        }

        /// <inheritdoc />
        public string CommonApplicationDataFolder
        {
            // Uses OemResources.Instance.Server for the install directory, not this object, so a
            // separately built instance still follows the singleton's package.
            get { return Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), OemResources.Instance.App.CompanyName), OemResources.Instance.Server.DefaultInstallDir); }
        }

        /// <inheritdoc />
        public string LocalApplicationDataFolder
        {
            // Same layout, but under the per-user local application data root.
            get { return Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), OemResources.Instance.App.CompanyName), OemResources.Instance.Server.DefaultInstallDir); }
        }

        /// <inheritdoc />
        public Uri OnlineActivationUrl
        {
            get
            {
                // The key read here is ManagerOnlineActivationUrl, and it is read twice: once for
                // the emptiness test and once to build the Uri.
                if (String.IsNullOrEmpty(GetResourceString("ManagerOnlineActivationUrl")))
                    return null;
                try
                {
                    // A value the Uri constructor cannot parse raises UriFormatException, which is
                    // turned into null, so callers must handle null both for a missing and for a
                    // malformed address.
                    return new Uri(GetResourceString("ManagerOnlineActivationUrl"));
                } catch (UriFormatException)
                {
                    return null;
                }
            }
        }
    }

}
