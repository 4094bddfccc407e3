using System;
using System.Globalization;
using System.IO;
using System.Drawing;
using VideoOS.Utilities.OemResource;

namespace VideoOS.Vms.Utilities.Oem
{
    /// <summary>Get recordingserver specific resources.</summary>
    public class RecorderResources : ApplicationResources, IRecorderResources
    {
        /// <summary>Constructor</summary>
        internal RecorderResources(OemResourcePackage resourcePackage): base(resourcePackage)
        {
        }

        /// <summary>
        /// Windows service name read from the resource package; renaming it breaks service lookups
        /// on installed systems.
        /// </summary>
        public string ServiceName { get { return GetResourceString("RecorderServiceName"); } }

        ///<summary>Gets the RecorderServer application full name including company, long name and version.</summary>
        public string FullName { get { return GetResourceString("RecordingServerFullName").Replace("VERSION", Version); } }

        ///<summary>Gets the RecorderServer installer application full name including company, long name and version.</summary>
        public string FullNameInstaller { get { return GetResourceString("RecordingServerInstallerFullName").Replace("VERSION", Version); } }

        /// <summary>Gets the name of the HTTP server header; should NOT contain any version information.</summary>
        public string HttpHeaderServerName { get { return GetResourceString("RecorderHttpHeaderServerName"); } }

        ///<summary>Gets the long RecorderServer application name.</summary>
        public string ApplicationName { get { return GetResourceString("RecorderApplicationName"); } }

        /// <summary>Gets short RecorderServer name</summary>
        public string ApplicationNameSimple { get { return GetResourceString("RecorderApplicationNameSimple"); } }

        /// <summary>Gets the configuration filename</summary>
        public string ConfigFileName => "RecorderConfig.xml";

        /// <summary>Gets the configuration file path</summary>
        public string ConfigFilePath => Path.GetFullPath(Path.Combine(CommonApplicationDataFolder, ConfigFileName));

        ///<summary>Gets the server application data common folder (recorderconfig.xml etc.).</summary>
        public string CommonApplicationDataFolder
        {
            get
            {
                // Routes through the singleton's Recorder rather than this object, so another
                // instance yields the singleton's install dir.
                return System.IO.Path.Combine(System.IO.Path.Combine(System.Environment.GetFolderPath(
                                                        System.Environment.SpecialFolder.CommonApplicationData), 
                                                        OemResources.Instance.App.CompanyName), 
                                                        OemResources.Instance.Recorder.DefaultInstallDirectory);
            }
        }

        ///<summary>Gets the server application data local folder (recorderconfig.xml etc.).</summary>
        public string LocalApplicationDataFolder
        {
            get
            {
                // Per-user counterpart of CommonApplicationDataFolder, with the same company and
                // install-dir segments.
                return System.IO.Path.Combine(System.IO.Path.Combine(System.Environment.GetFolderPath(
                                                        System.Environment.SpecialFolder.LocalApplicationData),
                                                        OemResources.Instance.App.CompanyName),
                                                        OemResources.Instance.Recorder.DefaultInstallDirectory);
            }
        }

        ///<summary>Gets the start menu (program) shortcut displayname for the tray controller.</summary>
        public string StartMenuShortcutTrayControllerDisplayName
        {
            get { return GetResourceString("RecorderStartMenuTrayControllerShortcutName"); }
        }

        ///<summary>Gets the default installation directory for RecordingServer.</summary>
        public string DefaultInstallDirectory
        {
            get { return GetResourceString("RecorderInstallDir"); }
        }

        ///<summary>Gets the default driver installation directory for RecordingServer.</summary>
        public string DriverDefaultInstallDirectory
        {
            get { return GetResourceString("RecorderDriversInstallDir"); }
        }

        ///<summary>Installation folder for RecordingServer plugins.</summary>
        public string PluginsDefaultInstallDirectory
        {
            get { return GetResourceString("RecorderPluginsInstallDir"); }
        }

        /// <summary>The name of the folder within program files that contains drivers which are NOT build with .NET technology.</summary>
        public string NativeDriversDefaultInstallDirectory
        {
            get { return GetResourceString("RecorderNativeDriversInstallDir"); }
        }

        ///<summary>Gets the registry key name for current user application, CURRENT_USER_SOFTWARE_COMPANYNAME_PRODUCTNAME</summary>
        public string CurrentUserApplicationRegistryKeyName
        {
            get
            {
                // InvariantCulture keeps the key path independent of the current UI culture.
                return String.Format(CultureInfo.InvariantCulture,
                    "HKEY_CURRENT_USER\\Software\\{0}\\{1}",
                    OemResources.Instance.App.CompanyName,
                    OemResources.Instance.Recorder.ApplicationNameSimple);
            }
        }

        #region Graphics and images
        ///<summary>Gets the server icon.</summary>
        public Icon RecorderIcon { get { return GetResourceIcon("RecorderIcon"); } }

        ///<summary>Tray icon representing indeterminate status of the recorder server.</summary>
        public Icon TrayIconIndeterminate { get { return GetResourceIcon("RecorderTrayIconIndeterminate"); } }

        ///<summary>Tray icon representing running status of the recorder server.</summary>
        public Icon TrayIconRunning { get { return GetResourceIcon("RecorderTrayIconRunning"); } }

        ///<summary>Tray icon representing running status of the recorder server but the server service was terminated.</summary>
        public Icon TrayIconRunningDisconnected { get { return GetResourceIcon("RecorderTrayIconRunningDisconnected"); } }

        ///<summary>Tray icon representing starting status of the recorder server.</summary>
        public Icon TrayIconStarting { get { return GetResourceIcon("RecorderTrayIconStarting"); } }

        ///<summary>Tray icon representing stopped status of the recorder server.</summary>
        public Icon TrayIconStopped { get { return GetResourceIcon("RecorderTrayIconStopped"); } }

        ///<summary>Tray icon representing stopping status of the recorder server.</summary>
        public Icon TrayIconStopping { get { return GetResourceIcon("RecorderTrayIconStopping"); } }
        #endregion
    }
}
