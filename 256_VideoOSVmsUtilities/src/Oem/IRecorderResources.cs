using System.Drawing;

namespace VideoOS.Vms.Utilities.Oem
{
    /// <summary>
    /// Recorder process resources
    /// </summary>
    public interface IRecorderResources
    {
        #region RecorderResources place holder
        // This is the name of the recording server service.
        string ServiceName{ get; }

        // This is the full name for the system.
        string FullName{ get; }

        // This is the full name for the system.
        // This is intended to be used as a label on an install package.
        string FullNameInstaller{ get; }

        // This is the server label to use in the Http header.
        string HttpHeaderServerName{ get; }

        // This is the name for the application.  This is the recorder only name.
        string ApplicationName{ get; }

        // This is the short name for the application.
        string ApplicationNameSimple{ get; }

        // This is the name for the config files directory.
        string ConfigFileName{ get; }

        // This is the location of the config files directory.
        string ConfigFilePath{ get; }

        /// <summary>
        /// Shared application data folder for the recorder, separate from its config path.
        /// </summary>
        string CommonApplicationDataFolder{ get; }

        /// <summary>
        /// Per-user application data folder for the recorder.
        /// </summary>
        string LocalApplicationDataFolder{ get; }

        // This is the display name for the system tray icon start menu shortcut to be Tray Controller.
        string StartMenuShortcutTrayControllerDisplayName{ get; }

        // This is the default installation directory.
        string DefaultInstallDirectory{ get; }

        // This is the default installation directory for the drivers.
        string DriverDefaultInstallDirectory{ get; }

        // This is the default installation directory for the plugins.
        string PluginsDefaultInstallDirectory{ get; }

        /// <summary>
        /// Install folder for native drivers, kept apart from DriverDefaultInstallDirectory.
        /// </summary>
        string NativeDriversDefaultInstallDirectory { get; }

        /// <summary>
        /// Key name only, not a full path, for the recorder's current user registry entry.
        /// </summary>
        string CurrentUserApplicationRegistryKeyName{ get; }

        #region icons
        // This is a recorder icon
        Icon RecorderIcon{ get; }

        // This is tray icon that represents the recording server in indeterminate state.
        Icon TrayIconIndeterminate { get; }

        // This tray displays when the recording server is started.
        Icon TrayIconRunning{ get; }

        // Represents the recording server in a running and disconnected state
        Icon TrayIconRunningDisconnected { get; }

        // this tray icon is used when the recording server is in the starting state.
        Icon TrayIconStarting { get; }

        // this tray icon is used when the recording server is in the stopped state.
        Icon TrayIconStopped { get; }

        // this tray icon is used when the recording server is in the stopping state.
        Icon TrayIconStopping { get; }
        #endregion
        #endregion
    }
}
