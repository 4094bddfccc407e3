using System;
using VideoOS.LPR.ClientResources;
using VideoOS.LPR.Plugin.Client.Communication;
using VideoOS.LPR.Plugin.Client.Dialogs;
using VideoOS.Platform;
using VideoOS.Platform.Client;

namespace VideoOS.LPR.Plugin
{
    /// <summary>
    /// Workspace toolbar plugin that defines in which workspace the toolbar plugin instance is shown.
    /// </summary>
    public class LPRWorkspaceToolBarPlugin : WorkSpaceToolbarPlugin
    {
        /// <summary>
        /// Fixed identity of the toolbar plugin; changing it makes the client treat this as a
        /// different plugin.
        /// </summary>
        private static readonly Guid PluginId = new Guid("C5DED23D-62D3-47A2-B422-F11CEFFFA4EF");

        private readonly ServerCommunication _serverCommunication;
        public LPRWorkspaceToolBarPlugin(ServerCommunication serverCommunication)
        {
            _serverCommunication = serverCommunication;
        }

        public override Guid Id
        {
            get
            {
                return PluginId;
            }
        }

        /// <summary>
        /// Name of Workspace Toolbar Plugin
        /// </summary>
        public override String Name
        {
            get
            {
                return ClientStrings.ManageListsToolbarName;
            }
        }

        /// <summary>
        /// Restricts the toolbar plugin to the LPR workspace in its normal state.
        /// </summary>
        public override void Init()
        {
            // Only the LPR workspace lists this toolbar, so the manage-lists button never appears
            // in other workspaces.
            WorkSpaceToolbarPlaceDefinition.WorkSpaceIds = new System.Collections.Generic.List<Guid> { Constants.LPRWorkspaceId };
            // Limited to the normal state, so the button is not offered while the workspace is in
            // any other state.
            WorkSpaceToolbarPlaceDefinition.WorkSpaceStates = new System.Collections.Generic.List<WorkSpaceState> { WorkSpaceState.Normal };
        }

        public override void Close()
        {
        }

        /// <summary>
        /// Creates a toolbar plugin instance that uses the shared server communication.
        /// </summary>
        /// <returns></returns>
        public override WorkSpaceToolbarPluginInstance GenerateWorkSpaceToolbarPluginInstance()
        {
            // Each instance gets the same ServerCommunication created by the client plugin
            // definition, so all dialogs share one connection.
            return new LPRWorkspaceToolBarPluginInstance(_serverCommunication);
        }
    }


    /// <summary>
    /// Contains a method that handles the event when the Workspace Toolplugin is Activated
    /// </summary>
    internal class LPRWorkspaceToolBarPluginInstance : WorkSpaceToolbarPluginInstance
    {
        private readonly ServerCommunication _serverCommunication;
        public LPRWorkspaceToolBarPluginInstance(ServerCommunication serverCommunication)
        {
            _serverCommunication = serverCommunication;
        }

        /// <summary>
        /// Sets the title of the toolbar.
        /// </summary>
        public override void Init(Item window)
        {
            Title = ClientStrings.ManageListsToolbarName;
        }

        /// <summary>
        /// Activate method that is called when the plugin is activated to show the view. Sets up window that holds a view for managing LPR lists in the client.
        /// </summary>
        public override void Activate()
        {
            // A new window and view model are built on every activation, so no state carries over
            // between openings.
            var window = new ManageListsWindow();
            // The window's dispatcher is passed so the view model can marshal server updates onto
            // the UI thread.
            var viewModel = new ManageListsViewModel(_serverCommunication, window, window.Dispatcher);
            window.DataContext = viewModel;
            // ShowDialog blocks until the window closes, so the next line runs only after the user
            // is done.
            window.ShowDialog();
            // The view model is closed after the modal dialog returns, ending its use of the
            // shared server communication.
            viewModel.Close();
        }

        public override void Close()
        {
        }
    }
}
