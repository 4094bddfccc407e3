using System;
using System.Reflection;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.RemoteClient.Application.Controllers.WindowManager;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Controllers.WorkroomController;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.Application.Data.Configuration;

namespace VideoOS.RemoteClient.Application.Actions
{
	/// <summary>
	/// Swithces the current tab to the browse tab on the current monitor
	/// </summary>
	public class ShowBrowseAction : ActionBase, IButtonAction
	{
		/// <inheritdoc />
		public override Guid Id => new Guid("1A76F017-1AD9-4a39-9C24-0775D83476E5");

		/// <inheritdoc />
		public override bool PluginLicenseOk => true;

		/// <inheritdoc />
		public override IActionGroup Group => ActionGroupManager.ApplicationGroup;

		/// <inheritdoc />
		public override MethodInfo MethodInfo => GetType().GetMethod("ShowBrowse");

		/// <inheritdoc />
		public override bool ApiVisible => true;

		/// <summary>
		/// Switches the current tab to the browse tab on the current monitor
		/// </summary>
		public void ShowBrowse()
		{
			// Does nothing unless the user's security settings allow browsing; the system
			// information check prevents a null dereference before that.
			if (IsReady && ControllerManager.ApplicationController.SystemInformation != null && ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.MasterServerApplicationAccess.SmartClientSecurity.SmartClientBrowse)
			{
				// Try to find the same root window (first tab).  Multiple example, this can be in the fullscreen.
				var targetWorkRoom = SelectedWorkroom;
				// Read before the workroom may be replaced below, so it reflects the tab that was
				// selected.
				var mainTab = (targetWorkRoom.LinkedWorkroomParent == null);

				// Do not try same master window on fullscreen!
				if (targetWorkRoom.WindowManager is IMainWindowManager) 
				{
					// In the main window the master view tab is chosen instead of the current tab;
					// other window managers keep the selected tab.
					targetWorkRoom = ((IRegularWindowManager) targetWorkRoom.WindowManager).WorkroomController.TrySwitchMasterWorkroom(WorkSpaceController.WsViewId);
				}

				// Activate Live Playback Selector if supported
				if (mainTab &&
					targetWorkRoom.WorkSpaceItem.IsLivePlaybackSelectorSupported &&
					targetWorkRoom.WorkSpaceController.IsLive)
				{
					// Only the main tab switches, and only from live, so a tab already in another
					// state is left as it is.
					targetWorkRoom.WorkSpaceItem.SwitchMode(WorkSpaceMode.Playback, true);
				}
			}
		}

		/// <inheritdoc />
		public bool IncludeInExport => true;
	}
}
