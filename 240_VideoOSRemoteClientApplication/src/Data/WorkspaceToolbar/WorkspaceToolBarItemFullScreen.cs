/*
 * Toggles the workroom's window between full screen and normal. The constructor makes four
 * subscriptions and Dispose removes the same four. Workspace-state and option events recompute
 * State, and window-state changes recompute the icon. State and icon are also computed once at
 * construction, so the button is correct before any event fires.
 */
using System;
using VideoOS.Platform.UI.Controls;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.WindowManager;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.Application.Data.Option;
using VideoOS.RemoteClient.Application.Data.Options;
using VideoOS.RemoteClient.Application.Data.WorkspaceToolbar.resources;
using SharedOptionId = VideoOS.Common.SharedComponent.Options.OptionId;
using OptionShowHide = VideoOS.Common.SharedComponent.Options.OptionShowHide;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.Theme;
namespace VideoOS.RemoteClient.Application.Data.WorkspaceToolbar
{
	public class WorkspaceToolBarItemFullScreen : WorkspaceToolbarItem, IIconButton
	{
		private bool _disposed;

		public WorkspaceToolBarItemFullScreen([NotNull] ITabWorkroom workroom) : base(workroom)
		{
			Workroom.WorkSpaceController.WorkSpaceStateChangedEvent += WorkSpaceController_WorkSpaceStateChangedEvent;
			Workroom.WindowManager.WindowStateChangedEvent += WindowManagerOnWindowStateChangedEvent;
			ControllerManager.ApplicationController.OptionManager.OptionChanged += OptionManager_OptionChanged;
			ControllerManager.ApplicationController.OptionManager.OptionsLoaded += OptionManager_OptionsLoaded;

			// With an empty title, only the icon and tooltip identify the button.
			Title = string.Empty;
			Tooltip = Strings.ToolbarItemFullScreenTooltip;
			Action = Execute;
			UpdateState();
			UpdateIcon();
		}

		protected override void Dispose(bool disposing)
		{
			if (!_disposed & disposing)
			{
				_disposed = true;

				Workroom.WorkSpaceController.WorkSpaceStateChangedEvent -= WorkSpaceController_WorkSpaceStateChangedEvent;
				Workroom.WindowManager.WindowStateChangedEvent -= WindowManagerOnWindowStateChangedEvent;

				// Unsubscribing from the option manager is skipped when it is null at dispose
				// time.
				if (ControllerManager.ApplicationController.OptionManager != null)
				{
					ControllerManager.ApplicationController.OptionManager.OptionChanged -= OptionManager_OptionChanged;
					ControllerManager.ApplicationController.OptionManager.OptionsLoaded -= OptionManager_OptionsLoaded;
				}
			}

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

		private void WindowManagerOnWindowStateChangedEvent(object sender, EventArgs e)
		{
			UpdateIcon();
		}

		private void UpdateState()
		{
			// Starts as Disabled and becomes Enabled only outside Setup when the shared Toolbar
			// option is an EnumOption whose value is Show. For example, in Setup the result is
			// Disabled whatever the option says; outside Setup, a missing option or an option of
			// another type also gives Disabled.
			var toolbarItemState = ToolbarItem.State.Disabled;
			if (Workroom.WorkSpaceController.WorkSpaceState != WorkSpaceState.Setup)
			{
				var toolBarOption = ControllerManager.ApplicationController.OptionManager.GetOption(SharedOptionId.Toolbar) as EnumOption;
				if (toolBarOption != null && (OptionShowHide)toolBarOption.Value == OptionShowHide.Show)
					toolbarItemState = ToolbarItem.State.Enabled;
			}
			State = toolbarItemState;
		}

		private void UpdateIcon()
		{
			// Any window state other than FullScreen shows FullScreenOn and FullScreen shows
			// FullScreenOff, matching the branch Execute takes for the same state.
			if (Workroom.WindowManager.WindowState != WindowStates.FullScreen)
			{
				IconSource = new VideoOSIconBuiltInSource{Icon = VideoOSIconBuiltInSource.Icons.FullScreenOn };
			}
			else
			{
				IconSource = new VideoOSIconBuiltInSource {Icon = VideoOSIconBuiltInSource.Icons.FullScreenOff };
			}
		}

		private void Execute()
		{
			// The window state is read at click time, so the toggle follows full-screen changes
			// made elsewhere.
			if (Workroom.WindowManager.WindowState == WindowStates.FullScreen)
				Workroom.WindowManager.ExitFullScreen();
			else
				Workroom.WindowManager.EnterFullScreen();
		}
	}
}
