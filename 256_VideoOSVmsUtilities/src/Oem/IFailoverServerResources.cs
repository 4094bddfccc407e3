using System.Drawing;

namespace VideoOS.Vms.Utilities.Oem
{
    /// <summary>
    /// Failover server resources.
    /// These includes all the resources that are normally provided through resource DLLs, that enables
    /// adapting the failover server configuration applications without recompilation to other vendors.
    /// </summary>
    public interface IFailoverServerResources
    {
        /// <summary>
        /// The description of the application in the list of installed applications in the control panel and the name shown for the service in the services list.
        /// </summary>
        string ApplicationName { get; }

        /// <summary>
        /// Returns the common application data folder, e.g. C:\ProgramData or C:\Documents and Settings\All Users\Application Data in Vista and the following.
        /// </summary>
        string CommonApplicationDataFolder { get; }

        /// <summary>
        /// Returns the failover server configuration file name.
        /// </summary>
        string ConfigFileName { get; }

        /// <summary>
        /// Returns the failover server configuration file path.
        /// </summary>
        string ConfigFilePath { get; }

        /// <summary>
        /// The default install directory.
        /// </summary>
        string DefaultInstallDir { get; }

        /// <summary>
        /// Returns the failover server icon.
        /// </summary>
        Icon FailoverServerIcon { get; }

        /// <summary>
        /// Returns the local application data folder, e.g. C:\Users\<username>\AppData\Local in Vista or C:\Documents and Settings\<username>\Local Settings\Application Data in XP.
        /// </summary>
        string LocalApplicationDataFolder { get; }

        /// <summary>
        /// The service name.
        /// </summary>
        string ServiceName { get; }

        /// <summary>
        /// Returns the start menu shortcut tray controller display name
        /// </summary>
        string StartMenuShortcutTrayControllerDisplayName { get; }

        /// <summary>
        /// Returns the tray icon indeterminate.
        /// </summary>
        Icon TrayIconIndeterminate { get; }

        /// <summary>
        /// Returns the tray icon running.
        /// </summary>
        Icon TrayIconRunning { get; }

        /// <summary>
        /// Returns the tray icon running disconnected.
        /// </summary>
        Icon TrayIconRunningDisconnected { get; }

        /// <summary>
        /// Returns the tray icon starting.
        /// </summary>
        Icon TrayIconStarting { get; }

        /// <summary>
        /// Returns the tray icon stopped.
        /// </summary>
        Icon TrayIconStopped { get; }

        /// <summary>
        /// Returns the tray icon stopping.
        /// </summary>
        Icon TrayIconStopping { get; }
    }
}
