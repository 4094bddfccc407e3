using System;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using VideoOS.Platform;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.LiveContent;
using VideoOS.RemoteClient.Application.Controllers.PlaybackContent;
using VideoOS.RemoteClient.Application.Controllers.ViewLayoutController;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.Application.UI.Common;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;

namespace VideoOS.RemoteClient.Application.UI.Panel
{
    /// <summary>
    /// Keeps the panel form in step with system information and workspace changes raised by the
    /// controllers.
    /// </summary>
    public class PanelManager : UIComponentBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PanelManager"/> class.
        /// </summary>
        /// <param name="controllerManager">The controller manager.</param>
		public PanelManager(ControllerManager controllerManager)
            : base(controllerManager, new PanelManagerForm(controllerManager, null))
        {
            // Register for events in system information
            ControllerManager.ApplicationController.SystemInformationChangedEvent += ApplicationController_SystemInformationChangedEvent;

            // Register for events in WorkspaceController
            ControllerManager.WorkSpaceController.WorkSpaceChangedEvent += WorkSpaceController_WorkSpaceChangedEvent;
            // State changes and workspace switches both refresh the item and the state together,
            // so the form never holds one without the other.
            ControllerManager.WorkSpaceController.WorkSpaceStateChangedEvent += WorkSpaceController_WorkSpaceStateChangedEvent;
            // List changes are passed on separately because they alter the set of workspaces, not
            // the current one.
            ControllerManager.WorkSpaceController.WorkSpaceListChangedEvent += WorkSpaceController_WorkSpaceListChangedEvent;
        }

        /// <summary>
        /// Gets the preferred size of the uicomponent form.
        /// </summary>
        /// <value>The preferred size.</value>
        static public Size PreferredSize
        {
            get
            {
                // Reports the form's static size, so it can be asked for before any instance is
                // built.
                return PanelManagerForm.PreferredSize;
            }
        }

        /// <summary>
        /// Event handler for Application Controller.SystemInformationChangedEvent
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void ApplicationController_SystemInformationChangedEvent(object sender, EventArgs e)
        {
            // Nothing is updated until system information exists; the audio controls are forwarded
            // only once both it and the audio controls are present.
            VideoOS.RemoteClient.Application.Common.SystemInformation systemInformation = ControllerManager.ApplicationController.SystemInformation;
            if (systemInformation == null)
                return;

            if (ControllerManager.AudioController.AudioPlayerControls != null)
                ((PanelManagerForm)_uiComponentForm).SetAudioActiveXControls(ControllerManager.AudioController.AudioPlayerControls);
        }

        /// <summary>
        /// Event handler for workspaceController.WorkSpaceChangedEvent
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="VideoOS.RemoteClient.Application.Controllers.WorkSpace.WorkSpaceItemEventArgs"/> instance containing the event data.</param>
        private void WorkSpaceController_WorkSpaceChangedEvent(object sender, WorkSpaceItemEventArgs e)
        {
            UpdateCurrentWorkspace();
        }

        /// <summary>
        /// Event handler for workspaceController.WorkSpaceStateChangedEvent
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="VideoOS.RemoteClient.Application.Controllers.WorkSpace.WorkSpaceStateEventArgs"/> instance containing the event data.</param>
        private void WorkSpaceController_WorkSpaceStateChangedEvent(object sender, WorkSpaceStateEventArgs e)
        {
            UpdateCurrentWorkspace();
        }

        /// <summary>
        /// The subscriptions made in the constructor are never removed here, so the controllers
        /// keep this instance reachable as long as they live.
        /// </summary>
        private void WorkSpaceController_WorkSpaceListChangedEvent(object sender, EventArgs e)
        {
            ((PanelManagerForm)_uiComponentForm).OnWorkspaceListChanged();
        }

        /// <summary>
        /// Updates the current workspace.
        /// </summary>
        private void UpdateCurrentWorkspace()
        {
            ((PanelManagerForm)_uiComponentForm).CurrentWorkspaceItem = ControllerManager.WorkSpaceController.WorkSpace;
            ((PanelManagerForm)_uiComponentForm).CurrentWorkspaceState = ControllerManager.WorkSpaceController.WorkSpaceState;
        }

    }
}
