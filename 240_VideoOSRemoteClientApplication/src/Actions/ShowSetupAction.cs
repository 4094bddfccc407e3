using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using System;
using System.Reflection;
using VideoOS.RemoteClient.Application.Common.Plugin;

namespace VideoOS.RemoteClient.Application.Actions
{
    /// <summary>
    /// Makes it possible to change to setup mode.
    /// </summary>
    public class ShowSetupAction : ActionBase, IButtonAction
    {
        /// <summary>
        /// The Guid uniquely identifying this class.
        /// </summary>
        public override Guid Id
        {
            get { return new Guid("AF8E1A09-0EF7-492c-8E8F-91D1770017D9"); }
        }

        /// <summary>
        /// Check license
        /// </summary>
        public override bool PluginLicenseOk
        {
            get
            {
                return true;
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
            // The method is looked up by name, so this string must match ShowSetup.
            get { return GetType().GetMethod("ShowSetup"); }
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
        /// Shows the setup.
        /// </summary>
        public void ShowSetup()
        {
            if (!IsReady)
                return;

            if (ControllerManager.ApplicationController.SystemInformation == null)
                return;

            // Setup can be entered only from the main window manager.
            if (!(GetGlobalSelectedWindowManager is Controllers.WindowManager.IMainWindowManager))
                return;

            // Returns unless the user has the setup permission.
            if (!ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.MasterServerApplicationAccess.SmartClientSecurity.SmartClientSetup)
                return;

            // Setup cannot be toggled while the main window is in fullscreen.
            if (Application.MainWindowManager.WindowState == Controllers.WindowManager.WindowStates.FullScreen)
                return;

            // This toggles between the Normal and Setup states, and any other state returns to
            // Normal.
            if (SelectedWorkroom.WorkSpaceController.WorkSpaceItem.IsSetupSupported)
            {
                if (SelectedWorkroom.WorkSpaceController.WorkSpaceState == Controllers.WorkSpace.WorkSpaceState.Normal)
                    SelectedWorkroom.WorkSpaceController.WorkSpaceState = Controllers.WorkSpace.WorkSpaceState.Setup;
                else
                    SelectedWorkroom.WorkSpaceController.WorkSpaceState = Controllers.WorkSpace.WorkSpaceState.Normal;
            }
        }

        /// <summary>
        /// Gets whether this instance is included in exports.
        /// </summary>
        public bool IncludeInExport
        {
            get { return true; }
        }
    }
}
