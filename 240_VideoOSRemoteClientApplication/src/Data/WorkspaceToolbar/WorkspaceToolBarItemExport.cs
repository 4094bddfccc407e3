/*
 * Builds the workspace toolbar's export entry as a composite of two sub-items: one invokes
 * ShowExportDialogViewItemBasedAction, and the other invokes AddToExportViewItemBasedAction or
 * shows an instruction popup. The composite is enabled only in browse mode, when export is
 * available and the window is not a linked window; otherwise it is hidden. Its state is computed
 * when it is constructed and again whenever the application mode or the linked-window flag
 * changes, and Dispose removes both event handlers.
 */
using VideoOS.RemoteClient.Application.Actions;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.UI.Export;
using VideoOS.RemoteClient.Application.Data.ToolbarItem;
using VideoOS.RemoteClient.Application.Data.WorkspaceToolbar.resources;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;


namespace VideoOS.RemoteClient.Application.Data.WorkspaceToolbar
{
    public class WorkspaceToolBarItemExport:WorkspaceToolbarItemComposite
    {
	    readonly ControllerManager _controllerManager;

        public WorkspaceToolBarItemExport(ControllerManager controllerManager)
            : base(new WorkspaceToolbarItem[] { new ExportItem(), new AddToBasketItem(controllerManager) })
		{
            _controllerManager = controllerManager;

            // Through these subscriptions the ApplicationController holds a reference to this item
            // until Dispose removes them.
            _controllerManager.ApplicationController.ApplicationModeChangedEvent += ApplicationController_ApplicationModeChangedEvent;
            _controllerManager.ApplicationController.IsLinkedWindowChangedEvent += ApplicationController_IsLinkedWindowChangedEvent;
            Title = Strings.ToolbarItemExportTitle;
            Tooltip = Strings.ToolbarItemExportTooltip;
            // Sets the initial state, since the two events only report later changes.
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

        void ApplicationController_ApplicationModeChangedEvent(object sender, Controllers.ApplicationController.ApplicationModeChangedEventArgs e)
		{
			UpdateState();
		}

        /// <summary>
        /// Any failed condition gives Hidden, never Disabled; for example, browse mode with export
        /// available but a linked window gives Hidden. ExportViewModel.IsExportAvailable is read
        /// only here, so a change in it alone does not update the state until one of the two events
        /// fires.
        /// </summary>
        void UpdateState()
        {
            State state = State.Hidden;

            if (_controllerManager.ApplicationController.ApplicationMode == Controllers.ApplicationController.ApplicationModeType.BrowseMode &&
                ExportViewModel.IsExportAvailable)
            {
                if (!_controllerManager.ApplicationController.IsLinkedWindow)
                {
                    state = State.Enabled;
                }
            }

            State = state;
        }

        private class ExportItem : WorkspaceToolbarItem
        {
            public ExportItem()
            {
                Title = Strings.ToolbarItemExportSubItemTitle;
                Tooltip = Strings.ToolbarItemExportSubItemTitle;
                Action = () => Execute();
                State = State.Enabled;
            }

            private static void Execute()
            {
                ActionsManager.Invoke(typeof(ShowExportDialogViewItemBasedAction));
            }
        }


        private class AddToBasketItem : WorkspaceToolbarItem
        {
	        readonly ControllerManager _controllerManager;
		    public AddToBasketItem(ControllerManager controllerManager)
            {
	            _controllerManager = controllerManager;

                Title = Strings.ToolbarItemAddToExportTitle;
                Tooltip = Strings.ToolbarItemAddToExportTooltip;
                Action = () => Execute();
                State = State.Enabled;
            }

            private void Execute()
            {
	            // With the whole timeline selected, the add action runs at once. In any other
	            // selection mode the user only gets a popup with instructions at the mouse
	            // position, and no action is invoked.
	            if (_controllerManager.ApplicationController.TimelineSelectionMode == Controllers.ApplicationController.TimelineSelectionModeType.All)
	            {
		            ActionsManager.Invoke(typeof(AddToExportViewItemBasedAction));
					return;
	            }

	            WorkspaceToolBarItemPopup popup = new WorkspaceToolBarItemPopup();
	            popup.SetInstructionText(Strings.ToolbarItemExportPopupInstruction);
				// The popup is handed to the ThemeController before it is opened, and it is then
				// placed relative to the mouse pointer.
				_controllerManager.ThemeController.AddWpfControl(popup, false);

	            popup.Placement = System.Windows.Controls.Primitives.PlacementMode.Mouse;
	            popup.IsOpen = true;
            }
        }
    }
}
