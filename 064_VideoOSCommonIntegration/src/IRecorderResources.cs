using System.Drawing;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Interface specifying things recorders should extract in multiple versions.
    /// </summary>
    public interface IRecorderResources
    {
        /// <summary>
        /// Name of service.
        /// </summary>
        string ServiceName { get; }

        /// <summary>
        /// Full name of product.
        /// </summary>
        string FullName { get; }

        /// <summary>
        /// Full name of product used by the installer.
        /// </summary>
        string FullNameInstaller { get; }

        /// <summary>
        /// Server name used in HTTP headers.
        /// </summary>
        string HttpHeaderServerName { get; }

        /// <summary>
        /// Full name of application.
        /// </summary>
        string ApplicationName { get; }

        /// <summary>
        /// Simple (nickname) of application.
        /// </summary>
        string ApplicationNameSimple { get; }

        /// <summary>
        /// Name of config file.
        /// </summary>
        string ConfigFileName { get; }

        /// <summary>
        /// Name of secure folder.
        /// </summary>
        string SecureFolderName { get; }

        /// <summary>
        /// Name of table database.
        /// </summary>
        string TableDatabaseName { get; }

        /// <summary>
        /// Full path to config file.
        /// </summary>
        string ConfigFilePath { get; }

        /// <summary>
        /// The global application data folder for Common application configuration files.
        /// </summary>
        string CommonApplicationDataFolder { get; }

        /// <summary>
        /// The environment-specific application data folder for Common application configuration files.
        /// </summary>
        string LocalApplicationDataFolder { get; }

        /// <summary>
        /// The secure data folder.
        /// </summary>
        string SecureDataFolder { get; }

        /// <summary>
        /// The instances folder.
        /// </summary>
        string InstancesFolder { get; }

        /// <summary>
        /// Name of start menu shortcut for tray controller.
        /// </summary>
        string StartMenuShortcutTrayControllerDisplayName { get; }

        /// <summary>
        /// Default install directory.
        /// </summary>
        string DefaultInstallDirectory { get; }

        /// <summary>
        /// Default install directory for drivers.
        /// </summary>
        string DriverDefaultInstallDirectory { get; }

        /// <summary>
        /// Default install directory for plugins.
        /// </summary>
        string PluginsDefaultInstallDirectory { get; }

        /// <summary>
        /// Default install directory for native drivers.
        /// </summary>
        string NativeDriversDefaultInstallDirectory { get; }

        /// <summary>
        /// Current user registry key name for the application.
        /// </summary>
        string CurrentUserApplicationRegistryKeyName { get; }

        /// <summary>
        /// Local machine registry key name for the application.
        /// </summary>
        string LocalMachineApplicationRegistryKeyName { get; }

        /// <summary>
        /// Icon for recorder.
        /// </summary>
        Icon RecorderIcon { get; }

        /// <summary>
        /// Icon for tray controller indeterminate state.
        /// </summary>
        Icon TrayIconIndeterminate { get; }

        /// <summary>
        /// Icon for tray controller running state.
        /// </summary>
        Icon TrayIconRunning { get; }

        /// <summary>
        /// Icon for tray controller running but disconnected state.
        /// </summary>
        Icon TrayIconRunningDisconnected { get; }

        /// <summary>
        /// Icon for tray controller starting state.
        /// </summary>
        Icon TrayIconStarting { get; }

        /// <summary>
        /// Icon for tray controller stopped state.
        /// </summary>
        Icon TrayIconStopped { get; }

        /// <summary>
        /// Icon for tray controller stopping state.
        /// </summary>
        Icon TrayIconStopping { get; }
    }
}
