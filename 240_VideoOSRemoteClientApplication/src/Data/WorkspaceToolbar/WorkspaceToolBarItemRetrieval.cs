/*
 * Provides the Retrieval toolbar button. It is shown only in browse mode, outside linked windows
 * and when the server configuration has edge recording retrieval devices. Mode changes and linked
 * window changes recompute this through UpdateState, and Dispose detaches those handlers. Clicking
 * opens the retrieval dialog when the timeline has a full selection; otherwise it shows an
 * instruction popup at the mouse.
 */
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using VideoOS.RemoteClient.Application.Actions;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Data.ToolbarItem;
using VideoOS.RemoteClient.Application.Data.WorkspaceToolbar.resources;
using VideoOS.RemoteClient.Application.Controllers.ApplicationController;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;

namespace VideoOS.RemoteClient.Application.Data.WorkspaceToolbar
{
    /// <summary>
    /// The Retrieval button
    /// </summary>
    public class WorkspaceToolBarItemRetrieval : WorkspaceToolbarItem
    {
        /// <summary>
        /// Also used by Dispose to detach the two handlers attached in the constructor.
        /// </summary>
        ControllerManager _controllerManager;

        /// <summary>
        /// Create a new instance of a workspace toolbar item called Retrieval
        /// </summary>
        public WorkspaceToolBarItemRetrieval(ControllerManager controllerManager)
        {
            _controllerManager = controllerManager;
            _controllerManager.ApplicationController.ApplicationModeChangedEvent += ApplicationController_ApplicationModeChangedEvent;
            _controllerManager.ApplicationController.IsLinkedWindowChangedEvent += ApplicationController_IsLinkedWindowChangedEvent;
            Title = Strings.ToolbarItemRetrievalTitle;
            Tooltip = Strings.ToolbarItemRetrievalTooltip;
            Action = () => Execute();
            UpdateState();
        }

        void ApplicationController_IsLinkedWindowChangedEvent(object sender, System.EventArgs e)
        {
            UpdateState();
        }

        protected override void Dispose(bool isDisposing)
        {
            base.Dispose(isDisposing);
            _controllerManager.ApplicationController.ApplicationModeChangedEvent -= ApplicationController_ApplicationModeChangedEvent;
            _controllerManager.ApplicationController.IsLinkedWindowChangedEvent -= ApplicationController_IsLinkedWindowChangedEvent;
        }

        void ApplicationController_ApplicationModeChangedEvent(object sender, ApplicationController.ApplicationModeChangedEventArgs e)
        {
            UpdateState();
        }

        void UpdateState()
        {
            State state = State.Hidden;
            // The && chain short-circuits, so a null controller manager, application controller,
            // system information or server configuration leaves the button hidden instead of
            // throwing. For example, if SystemInformation is still null here the state is Hidden,
            // and this class recomputes it only when the mode or linked window event fires.
            if (_controllerManager != null &&
                _controllerManager.ApplicationController != null &&
                _controllerManager.ApplicationController.SystemInformation != null &&
                _controllerManager.ApplicationController.SystemInformation.ServerConfiguration != null &&
                _controllerManager.ApplicationController.ApplicationMode == ApplicationController.ApplicationModeType.BrowseMode && 
                !_controllerManager.ApplicationController.IsLinkedWindow &&
                _controllerManager.ApplicationController.SystemInformation
                    .ServerConfiguration.HasRetrieveEdgeRecordingsDevices)
            {
                state = State.Enabled;
            }
            State = state;
        }

        void Execute()
        {
            // Any selection mode other than Full shows the instruction popup instead of the
            // retrieval dialog.
            if (_controllerManager.ApplicationController.TimelineSelectionMode == TimelineSelectionMode.Full)
            {
                ActionsManager.Invoke(typeof(ShowRetrievalDialogViewItemBasedAction));
            }
            else
            {
                WorkspaceToolBarItemPopup popup = new WorkspaceToolBarItemPopup();
                popup.SetInstructionText(Strings.ToolbarItemRetrievalPopupInstruction);
                // The popup is registered with the theme controller before it is placed and
                // opened.
                _controllerManager.ThemeController.AddWpfControl(popup);
                popup.Placement = PlacementMode.Mouse;
                popup.IsOpen = true;
            }
        }
    }
}
