/*
 * Tray menu item that starts the server configurator through an elevated process.
 */
using System;
using System.Collections.Generic;
using System.ServiceProcess;
using VideoOS.Mobile.TrayController.Common.ElevatedActions;
using VideoOS.Mobile.TrayController.Common.Utilities;

namespace VideoOS.Mobile.TrayController.Common.MenuItemDefinitions
{
    public class ServerConfiguratorMenuItem : IMenuItem
    {
        private const string ServerConfiguratorRelativePath = "\\..\\Server Configurator";

        public string Name => Common.Resources.Strings.SERVERCONFIGURATOR;
        public bool BeginGroup { get; set; }
        public EventHandler OnItemClick => ServerConfiguratorMenuItemClick;
        /// <summary>
        /// This class never sets it, so it stays false.
        /// </summary>
        public bool IsDefault { get; private set; }
        public bool RequiresServerConnection => false;
        public string TaTag => "ServerConfiguratorMenuItem";

        private void ServerConfiguratorMenuItemClick(object sender, EventArgs e)
        {
            // Exceptions from starting the elevated process are not caught here and propagate to
            // whatever raised the click.
            var action = new ServerConfiguratorAction();
            action.ExecuteElevatedProcess();
        }

        /// <summary>
        /// All seven service states are listed, so the item is enabled whatever state the service
        /// is in; RequiresServerConnection is also false.
        /// </summary>
        public List<ServiceControllerStatus> EnabledStatuses { get; set; } = new List<ServiceControllerStatus>
        {
            ServiceControllerStatus.Running,
            ServiceControllerStatus.StartPending,
            ServiceControllerStatus.StopPending,
            ServiceControllerStatus.Stopped,
            ServiceControllerStatus.ContinuePending,
            ServiceControllerStatus.PausePending,
            ServiceControllerStatus.Paused
        };
    }
}
