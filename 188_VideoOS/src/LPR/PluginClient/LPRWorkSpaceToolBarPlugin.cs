using System;
using System.Collections.Generic;
using System.Windows;
using VideoOS.LPR.ClientResources;
using VideoOS.LPR.Plugin;
using VideoOS.LPR.Plugin.Client.Communication;
using VideoOS.LPR.Plugin.Client.Dialogs;
using VideoOS.Platform;
using VideoOS.Platform.Admin;
using VideoOS.Platform.Client;

namespace VideoOS.LPR.PluginClient
{
    /// <summary>
    /// Plugin definition for toolbar plugin.
    /// </summary>
    public class LPRWorkspaceToolBarPlugin : WorkSpaceToolbarPlugin
    {
        /// <summary>
        /// The unique Id of the plugin.
        /// </summary>
        private static readonly Guid PluginId = new Guid("C5DED23D-62D3-47A2-B422-F11CEFFFA4EF");

        ServerCommunication _serverCommunication;

        /// <summary>
        /// Create plugin instance. 
        /// </summary>
        /// <param name="serverCommunication">Server communication</param>
        public LPRWorkspaceToolBarPlugin(ServerCommunication serverCommunication)
        {
            // The same shared instance is handed to every toolbar instance this plugin generates.
            _serverCommunication = serverCommunication;
        }

        /// <summary>
        /// Get the Id of the tool bar plugin.
        /// </summary>
        public override Guid Id => PluginId;

        /// <summary>
        /// Get the name of the plugin.
        /// </summary>
        public override string Name => ClientStrings.ManageListsToolbarName;

        /// <summary>
        /// Called when the plugin is being loaded.
        /// </summary>
        public override void Init()
        {
            // Restricts the toolbar entry to the LPR workspace in its normal state only.
            WorkSpaceToolbarPlaceDefinition.WorkSpaceIds = new List<Guid> { Constants.LPRWorkspaceId };
            WorkSpaceToolbarPlaceDefinition.WorkSpaceStates = new List<WorkSpaceState> { WorkSpaceState.Normal };
        }

        /// <summary>
        /// Called when the plugin is being closed. 
        /// </summary>
        public override void Close() { }

        /// <summary>
        /// Generate an instance of the plugin.
        /// </summary>
        /// <returns>The plugin instance.</returns>
        public override WorkSpaceToolbarPluginInstance GenerateWorkSpaceToolbarPluginInstance()
        {
            // Each call creates a new instance sharing this plugin's server communication.
            return new LPRWorkspaceToolBarPluginInstance(_serverCommunication);
        }
    }

    /// <summary>
    /// LPR tool bar plugin instance.
    /// </summary>
    internal class LPRWorkspaceToolBarPluginInstance : WorkSpaceToolbarPluginInstance
    {
        /// <summary>
        /// Server communivation.
        /// </summary>
        private ServerCommunication _serverCommunication;

        /// <summary>
        /// Initializes a new instance of the LPRWorkspaceToolBarPluginInstance class.
        /// </summary>
        /// <param name="serverCommunication">Server communication</param>
        public LPRWorkspaceToolBarPluginInstance(ServerCommunication serverCommunication)
        {
            _serverCommunication = serverCommunication;
        }

        /// <summary>
        /// Initialzes the plugin instance
        /// </summary>
        /// <param name="window">Parent window.</param>
        public override void Init(VideoOS.Platform.Item window)
        {
            Title = ClientStrings.ManageListsToolbarName;
        }

        /// <summary>
        /// When the user clicks the plugin menu item, this is called.
        /// </summary>
        public override void Activate()
        {
            // The server communication is set before the dialog is shown so the window can use it
            // when it opens.
            var manageListsWindow = new ManageListsWindow()
            {
                ServerCommunication = _serverCommunication
            };

            // Modal: Activate returns only after the user closes the list management window.
            manageListsWindow.ShowDialog();
        }

        /// <summary>
        /// Called when the plugin is being closed.
        /// </summary>
        public override void Close()
        {
        }
    }
}
