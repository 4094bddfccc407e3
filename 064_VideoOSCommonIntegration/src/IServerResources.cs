using System;
using System.Drawing;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Interface specifying things servers should extract in multiple versions.
    /// </summary>
    public interface IServerResources
    {
        /// <summary>
        /// Full path to config file.
        /// </summary>
        string ConfigFilePath { get; }

        /// <summary>
        /// Name of config file.
        /// </summary>
        string ConfigFileName { get; }

        /// <summary>
        /// Name of IIS application.
        /// </summary>
        string IISWebApplicationName { get; }

        /// <summary>
        /// Name of service.
        /// </summary>
        string ServiceName { get; }

        /// <summary>
        /// Full name of product.
        /// </summary>
        string FullName { get; }

        /// <summary>
        /// Default install directory in-case software was not installed correctly.
        /// </summary>
        string DefaultInstallDir { get; }

        /// <summary>
        /// Old default install directory in-case software was not installed correctly.
        /// </summary>
        string OldDefaultInstallDir { get; }

        /// <summary>
        /// Name of desktop shortcut when installing.
        /// </summary>
        string DesktopShortcutDisplayName { get; }

        /// <summary>
        /// Name of start menu shortcut for tray controller.
        /// </summary>
        string StartMenuShortcutTrayControllerDisplayName { get; }

        /// <summary>
        /// Name of ICP application.
        /// </summary>
        string ICPApplicationName { get; }

        /// <summary>
        /// Comment to display in add remove programs.
        /// </summary>
        string AddRemoveProgramComment { get; }

        /// <summary>
        /// Full name of application.
        /// </summary>
        string ApplicationName { get; }

        /// <summary>
        /// Simple (nickname) of application.
        /// </summary>
        string ApplicationNameSimple { get; }

        /// <summary>
        /// Icon for change license task.
        /// </summary>
        Icon ChangeLicenseIcon { get; }

        /// <summary>
        /// Icon for change sql address task.
        /// </summary>
        Icon ChangeSqlAddressIcon { get; }

        /// <summary>
        /// Icon for server.
        /// </summary>
        Icon ServerIcon { get; }
        /// <summary>
        /// Icon for tray controller indeterminate state.
        /// </summary>
        Icon TrayIconIndeterminate { get; }

        /// <summary>
        /// Icon for tray controller running state.
        /// </summary>
        Icon TrayIconRunning { get; }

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

        /// <summary>
        /// Sub path in registry.
        /// </summary>
        string RegistrySubPath { get; }

        /// <summary>
        /// Versioned sub path in registry.
        /// </summary>
        string RegistrySubPathVersioned { get; }

        /// <summary>
        /// Local machine path in registry.
        /// </summary>
        string LocalMachineRegistryPath { get; }

        /// <summary>
        /// Current user path in registry.
        /// </summary>
        string CurrentUserRegistryPath { get; }

        /// <summary>
        /// The global application data folder for Common application configuration files.
        /// <para>The folder is created if it does not exist.</para>
        /// </summary>
        string CommonApplicationDataFolder { get; }

        /// <summary>
        /// The environment-specific application data folder for Common application configuration files.
        /// <para>The folder is created if it does not exist.</para>
        /// </summary>
        string LocalApplicationDataFolder { get; }
        
        /// <summary>
        /// The online activation URL.
        /// </summary>
        System.Uri OnlineActivationUrl { get; }
    }
}
