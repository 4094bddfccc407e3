using System;
using System.Drawing;

namespace VideoOS.Vms.Utilities.Oem
{
    /// <summary>
    /// Server process resources
    /// </summary>
    public interface IServerResources
    {
        #region serverResources place holder
        // This is the location of the config files directory.
        string ConfigFilePath { get; }

        // This is the name for the config files directory.
        string ConfigFileName { get; }

        // This is the name for the ISS Web Application.
        string IISWebApplicationName { get; }

        // This is the name of the service.
        string ServiceName{ get; }

        // This is the full name for the system.
        string FullName { get; }

        // This is the default installation directory.
        string DefaultInstallDir { get; }

        // This is the old default installation directory.
        string OldDefaultInstallDir { get; }

        // This is the display name for the desktop shortcut.
        string DesktopShortcutDisplayName { get; }

        // This is the display name for the system event management shortcut.
        string StartMenuShortcutTrayControllerDisplayName{ get; }

        // This is the display name for the ICPServer Application.
        string ICPApplicationName{ get; }

        // This is the description for the program in the Windows Add Remove Program panel.
        string AddRemoveProgramComment{ get; }

        // This is name for the application.
        string ApplicationName { get; }

        // This is the short name for the application.
        string ApplicationNameSimple { get; }

        #region icons

        // change license icon
        Icon ChangeLicenseIcon{ get; }

        // change sql icon
        Icon ChangeSqlAddressIcon{ get; }

        // Server icon
        Icon ServerIcon{ get; }

        // This is tray icon that represents the server in indeterminate state.
        Icon TrayIconIndeterminate { get; }

        // This tray displays when the server is started.
        Icon TrayIconRunning{ get; }

        // this tray icon is used when the server is in the starting state.
        Icon TrayIconStarting{ get; }

        // this tray icon is used when the server is in the stopped state.
        Icon TrayIconStopped{ get; }

        // this tray icon is used when the server is in the stopping state.
        Icon TrayIconStopping{ get; }
        #endregion

        /// <summary>
        /// Registry sub path for the server. The full paths below are listed as separate members.
        /// </summary>
        string RegistrySubPath { get; }
        /// <summary>
        /// Versioned variant of RegistrySubPath, so both forms can be read.
        /// </summary>
        string RegistrySubPathVersioned { get; }
        /// <summary>
        /// Full registry path under the local machine hive.
        /// </summary>
        string LocalMachineRegistryPath { get; }
        /// <summary>
        /// Full registry path under the current user hive.
        /// </summary>
        string CurrentUserRegistryPath { get; }

        /// <summary>
        /// Shared application data folder for the server.
        /// </summary>
        string CommonApplicationDataFolder { get; } 
        /// <summary>
        /// Per-user application data folder for the server.
        /// </summary>
        string LocalApplicationDataFolder { get; }

        // Used to test server activation when it is not part of the VMS seat (Ex: server dependencies)
        Uri OnlineActivationUrl { get; }

        #endregion
    }
}
