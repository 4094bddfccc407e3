/*
 * Supplies Recording Server names, folders, registry keys and icons. Most are read by key from the
 * resource package passed in, and a few are fixed literals. Folder and registry values combine
 * these with the company name and install directory read through the OemResources singleton, so
 * they follow the singleton's package even if this object was built from another one.
 */
using System;
using System.Drawing;
using VideoOS.Utilities.OemResource;
using System.Globalization;
using System.IO;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Resources available for Recording server application product instance. 
    /// </summary>
    public class RecorderResources : ApplicationResources, IRecorderResources
    {
        /// <summary>
        /// Built only inside the assembly, which OemResources does with the package loaded from
        /// resources.xml.
        /// </summary>
        internal RecorderResources(OemResourcePackage resourcePackage) : base(resourcePackage)
        { }

        /// <inheritdoc />
        public string ServiceName
        {
            get { return GetResourceString("RecorderServiceName"); }
        }

        /// <inheritdoc />
        public string FullName
        {
            // Every occurrence of the literal VERSION in the resource text is replaced by the
            // inherited Version value.
            get { return GetResourceString("RecordingServerFullName").Replace("VERSION", Version); }
        }

        /// <inheritdoc />
        public string FullNameInstaller
        {
            get { return GetResourceString("RecordingServerInstallerFullName").Replace("VERSION", Version); }
        }

        /// <inheritdoc />
        public string HttpHeaderServerName
        {
            get { return GetResourceString("RecorderHttpHeaderServerName"); }
        }

        /// <inheritdoc />
        public string ApplicationName
        {
            get { return GetResourceString("RecorderApplicationName"); }
        }

        /// <inheritdoc />
        public string ApplicationNameSimple
        {
            // Supplies the last segment of both registry key names below.
            get { return GetResourceString("RecorderApplicationNameSimple"); }
        }

        /// <inheritdoc />
        public string ConfigFileName
        {
            // Fixed names, not taken from the resource package, so they stay the same for every
            // resource file.
            get { return "RecorderConfig.xml"; }
        }

        /// <inheritdoc />
        public string SecureFolderName
        {
            get { return "Secure"; }
        }

        /// <inheritdoc />
        public string TableDatabaseName
        {
            get { return "TablesDb"; }
        }

        /// <inheritdoc />
        public string ConfigFilePath
        {
            // Example: with company C and install directory D, this is
            // <CommonApplicationData>\C\D\RecorderConfig.xml, normalised by GetFullPath.
            get { return Path.GetFullPath(Path.Combine(CommonApplicationDataFolder, ConfigFileName)); }
        }

        /// <inheritdoc />
        public string CommonApplicationDataFolder
        {
            // Goes through OemResources.Instance.Recorder rather than this object for the install
            // directory, so calling it on a separately built instance still uses the singleton's
            // value.
            get { return Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), OemResources.Instance.App.CompanyName), OemResources.Instance.Recorder.DefaultInstallDirectory); }
        }

        /// <inheritdoc />
        public string LocalApplicationDataFolder
        {
            // Same layout as the common folder, but under the per-user local application data
            // root.
            get { return Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), OemResources.Instance.App.CompanyName), OemResources.Instance.Recorder.DefaultInstallDirectory); }
        }

        /// <inheritdoc />
        public string SecureDataFolder
        {
            // The secure data and instances folders both sit directly under the common data
            // folder, as Secure and Instances.
            get { return Path.Combine(CommonApplicationDataFolder, SecureFolderName); }
        }

        /// <inheritdoc />
        public string InstancesFolder
        {
            get { return Path.Combine(CommonApplicationDataFolder, "Instances"); }
        }


        /// <inheritdoc />
        public string StartMenuShortcutTrayControllerDisplayName
        {
            get { return GetResourceString("RecorderStartMenuTrayControllerShortcutName"); }
        }

        /// <inheritdoc />
        public string DefaultInstallDirectory
        {
            // Also the last segment of both data folders, so changing this resource moves them.
            get { return GetResourceString("RecorderInstallDir"); }
        }

        /// <inheritdoc />
        public string DriverDefaultInstallDirectory
        {
            get { return GetResourceString("RecorderDriversInstallDir"); }
        }

        /// <inheritdoc />
        public string PluginsDefaultInstallDirectory
        {
            get { return GetResourceString("RecorderPluginsInstallDir"); }
        }

        /// <inheritdoc />
        public string NativeDriversDefaultInstallDirectory
        {
            get { return GetResourceString("RecorderNativeDriversInstallDir"); }
        }

        /// <inheritdoc />
        public string CurrentUserApplicationRegistryKeyName
        {
            // Example: company C and simple name N give HKEY_CURRENT_USER\SOFTWARE\C\N; formatting
            // uses the invariant culture.
            get { return String.Format(CultureInfo.InvariantCulture, @"HKEY_CURRENT_USER\SOFTWARE\{0}\{1}", OemResources.Instance.App.CompanyName, OemResources.Instance.Recorder.ApplicationNameSimple); }
        }

        /// <inheritdoc />
        public string LocalMachineApplicationRegistryKeyName
        {
            // Matches the current-user key except for the hive.
            get { return String.Format(CultureInfo.InvariantCulture, @"HKEY_LOCAL_MACHINE\SOFTWARE\{0}\{1}", OemResources.Instance.App.CompanyName, OemResources.Instance.Recorder.ApplicationNameSimple); }
        }

        /// <inheritdoc />
        public Icon RecorderIcon
        {
            // Icons come from the package through the inherited GetResourceIcon, looked up by the
            // key shown.
            get { return GetResourceIcon("RecorderIcon"); }
        }

        /// <inheritdoc />
        public Icon TrayIconIndeterminate
        {
            get { return GetResourceIcon("RecorderTrayIconIndeterminate"); }
        }

        /// <inheritdoc />
        public Icon TrayIconRunning
        {
            get { return GetResourceIcon("RecorderTrayIconRunning"); }
        }

        /// <inheritdoc />
        public Icon TrayIconRunningDisconnected
        {
            get { return GetResourceIcon("RecorderTrayIconRunningDisconnected"); }
        }

        /// <inheritdoc />
        public Icon TrayIconStarting
        {
            get { return GetResourceIcon("RecorderTrayIconStarting"); }
        }

        /// <inheritdoc />
        public Icon TrayIconStopped
        {
            get { return GetResourceIcon("RecorderTrayIconStopped"); }
        }

        /// <inheritdoc />
        public Icon TrayIconStopping
        {
            get { return GetResourceIcon("RecorderTrayIconStopping"); }
        }
    }

}
