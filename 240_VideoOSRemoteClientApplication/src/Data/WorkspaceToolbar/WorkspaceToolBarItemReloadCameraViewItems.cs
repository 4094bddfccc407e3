/*
 * Reloads camera view items by invoking the ReloadCameraViewItems action through ActionsManager.
 * The button's State is recomputed whenever the workspace state changes, options change or load,
 * or the selected view changes. Dispose removes all four subscriptions. The icon is fixed at
 * construction and the title is left empty.
 */
using System;
using VideoOS.Platform.UI.Controls;
using VideoOS.RemoteClient.Application.Actions;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.ViewSelection;
using VideoOS.RemoteClient.Application.Controllers.WindowManager;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.Option;
using VideoOS.RemoteClient.Application.Data.Options;
using VideoOS.RemoteClient.Application.Data.WorkspaceToolbar.resources;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.Theme;
using SharedOptionId = VideoOS.Common.SharedComponent.Options.OptionId;

namespace VideoOS.RemoteClient.Application.Data.WorkspaceToolbar
{
	public class WorkspaceToolBarItemReloadCameraViewItems : WorkspaceToolbarItem, IIconButton
	{
		private bool _disposed;

		public WorkspaceToolBarItemReloadCameraViewItems([NotNull] ITabWorkroom workroom) : base(workroom)
		{
			Workroom.WorkSpaceController.WorkSpaceStateChangedEvent += WorkSpaceController_WorkSpaceStateChangedEvent;
			ControllerManager.ApplicationController.OptionManager.OptionChanged += OptionManager_OptionChanged;
			ControllerManager.ApplicationController.OptionManager.OptionsLoaded += OptionManager_OptionsLoaded;
			ViewSelector.SelectedViewChanged += ViewSelector_SelectedViewChanged;

			Title = string.Empty;
			Tooltip = Strings.ToolbarItemReloadViewTooltip;
			Action = Execute;
			IconSource = new VideoOSIconBuiltInSource { Icon = VideoOSIconBuiltInSource.Icons.Reload };
			UpdateState();
		}

		protected override void Dispose(bool disposing)
		{
			if (!_disposed & disposing)
			{
				_disposed = true;

				Workroom.WorkSpaceController.WorkSpaceStateChangedEvent -= WorkSpaceController_WorkSpaceStateChangedEvent;

				ControllerManager.ApplicationController.OptionManager.OptionChanged -= OptionManager_OptionChanged;
				ControllerManager.ApplicationController.OptionManager.OptionsLoaded -= OptionManager_OptionsLoaded;
				ViewSelector.SelectedViewChanged -= ViewSelector_SelectedViewChanged;
			}

			// Action is cleared on every Dispose call, whether or not disposing is true.
			Action = null;

			base.Dispose(disposing);
		}

		private void OptionManager_OptionsLoaded(object sender, EventArgs e)
		{
			UpdateState();
		}

		private void OptionManager_OptionChanged(object sender, OptionChangedEventArgs e)
		{
			UpdateState();
		}

		private void WorkSpaceController_WorkSpaceStateChangedEvent(object sender, WorkSpaceStateEventArgs e)
		{
			UpdateState();
		}

		private void ViewSelector_SelectedViewChanged(object sender, SelectedViewChangedEventArgs e)
		{
			UpdateState();
		}

		private void UpdateState()
		{
			ToolbarItem.State toolState = ToolbarItem.State.Disabled;
			// A null selected view is replaced by View.NotAnObject so that ViewType can be read
			// without a null check.
			var selectedView = ViewSelector.SelectedView ?? View.NotAnObject;

			// Hidden wins when the user is not logged in, the workspace is not in live or
			// playback, or the view is a SmartWall. Otherwise the item is Enabled outside Setup
			// and Disabled in Setup. Example: logged in, live, an ordinary view and Setup state
			// gives Disabled; the same without Setup gives Enabled.
			if (!ControllerManager.ApplicationController.LoggedIn || !Workroom.WorkSpaceController.IsLiveOrPlayback
				|| selectedView.ViewType == View.ViewTypes.SmartWall)
			{
				toolState = ToolbarItem.State.Hidden;
			}
			else 
			{
				if (Workroom.WorkSpaceController.WorkSpaceState != WorkSpaceState.Setup)
					toolState = ToolbarItem.State.Enabled;
			}

			State = toolState;
		}

		/// <summary>
		/// The method is static because the action is invoked by type and needs no instance data.
		/// </summary>
		private static void Execute()
		{
			ActionsManager.Invoke(typeof(ReloadCameraViewItems));
		}
	}
}
