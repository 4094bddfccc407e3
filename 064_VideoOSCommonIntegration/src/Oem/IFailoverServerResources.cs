using System.Drawing;

namespace VideoOS.Common.Integration.Oem
{
    /// <summary>
    /// Names, paths and icons for the failover server service, its tray controller and its
    /// installer. Implementing this interface changes how the failover server is named and shown
    /// without touching its logic.
    /// </summary>
    public interface IFailoverServerResources
    {
        /// <summary>
        /// The name of the service
        /// </summary>
        string ServiceName { get; }

        /// <summary>
        /// The name of the controlling application
        /// </summary>
        string ApplicationName { get; }

        /// <summary>
        /// The name of the configuration file
        /// </summary>
        string ConfigFileName { get; }

        /// <summary>
        /// The fully qualified path of the configuration file
        /// </summary>
        string ConfigFilePath { get; }

        /// <summary>
        /// The application data folder common to all Users
        /// </summary>
        string CommonApplicationDataFolder { get; }

        /// <summary>
        /// The application data folder for the current User
        /// </summary>
        string LocalApplicationDataFolder { get; }

        /// <summary>
        /// The protected data folder
        /// </summary>
        string SecureDataFolder { get; }

        /// <summary>
        /// Display name of the Start menu shortcut that opens the tray controller.
        /// </summary>
        string StartMenuShortcutTrayControllerDisplayName { get; }

        /// <summary>
        /// The default installation folder
        /// </summary>
        string DefaultInstallDir { get; }

        /// <summary>
        /// The application icon
        /// </summary>
        Icon FailoverServerIcon { get; }

        /// <summary>
        /// The tray icon when the status is indeterminate
        /// </summary>
        Icon TrayIconIndeterminate { get; }

        /// <summary>
        /// The tray icon when the service is running
        /// </summary>
        Icon TrayIconRunning { get; }

        /// <summary>
        /// The tray icon when the service is running but does not have a connection to the main server
        /// </summary>
        Icon TrayIconRunningDisconnected { get; }

        /// <summary>
        /// The tray icon when the service is starting
        /// </summary>
        Icon TrayIconStarting { get; }

        /// <summary>
        /// The tray icon when the service is stopped
        /// </summary>
        Icon TrayIconStopped { get; }

        /// <summary>
        /// The tray icon when the service is stopping
        /// </summary>
        Icon TrayIconStopping { get; }
    }
}
