using System;
using System.Reflection;
using VideoOS.RemoteClient.Application.Controllers.WorkroomController;
using VideoOS.RemoteClient.Application.Common.Plugin;

namespace VideoOS.RemoteClient.Application.Actions
{
    /// <summary>
    /// Makes it possible to switch to live mode.
    /// </summary>
    public class ShowLiveAction : ActionBase, IButtonAction
	{
        /// <summary>
        /// The Guid uniquely identifying this class.
        /// </summary>
        public override Guid Id
        {
            get { return new Guid("26998756-3E11-4d10-AAC7-81424CBF0FED"); }
        }

        /// <summary>
        /// Check license
        /// </summary>
        public override bool PluginLicenseOk
        {
            get
            {
                // Live mode is hidden while the application is offline.
                return !ControllerManager.ApplicationController.IsOffline;
            }
        }

        /// <summary>
        /// Gets the associated ActionGroup for this Action.
        /// </summary>
        public override IActionGroup Group
        {
            get
            {
                return ActionGroupManager.ApplicationGroup;
            }
        }

        /// <summary>
        /// Gets information about the method to be called when an action has to be performed - for instance when the user activates an action button.
        /// </summary>
        public override MethodInfo MethodInfo
        {
            get { return GetType().GetMethod("ShowLive"); }
        }

        /// <summary>
        /// Check server version
        /// </summary>
        public override bool ApiVisible
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Shows the live workspace.
        /// </summary>
        public void ShowLive()
        {
            if (!IsReady)
                return;

            // Without system information, the permission check that follows cannot run.
            if (ControllerManager.ApplicationController.SystemInformation == null)
                return;

            // Returns unless the user has the live permission.
            if (!ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.MasterServerApplicationAccess.SmartClientSecurity.SmartClientLive)
                return;

            Controllers.Workroom.ITabWorkroom selectedWorkroom = SelectedWorkroom;
            // This is captured before the switch below, because the switch can replace
            // selectedWorkroom.
            bool mainSelected = selectedWorkroom.LinkedWorkroomParent == null;

            // In the main window, this switches to the master workroom for the workspace view id.
            if (selectedWorkroom.WindowManager is Controllers.WindowManager.IMainWindowManager)
            {
                selectedWorkroom = ((Controllers.WindowManager.IRegularWindowManager) selectedWorkroom.WindowManager).WorkroomController.TrySwitchMasterWorkroom(Controllers.WorkSpace.WorkSpaceController.WsViewId);
            }

            // Workrooms linked to a parent never change mode here.
            if (mainSelected)
            {
                if (selectedWorkroom.WorkSpaceItem.IsLivePlaybackSelectorSupported)
                {
                    // Live is entered only from the Normal state, so the setup state is not
                    // interrupted.
                    if (selectedWorkroom.WorkSpaceController.WorkSpaceState == Controllers.WorkSpace.WorkSpaceState.Normal)
                        selectedWorkroom.WorkSpaceItem.SwitchMode(Controllers.WorkSpace.WorkSpaceMode.Live, true);
                }
            }
        }
    }
}
