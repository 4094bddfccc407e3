using System;
using System.Reflection;

using VideoOS.RemoteClient.Application.Controllers.WorkSpace;

namespace VideoOS.RemoteClient.Application.Actions
{
    /// <summary>
    /// Action that returns an integer value that describes the current state of the client.
    /// 1 = Live
    /// 2 = Playback
    /// 3 = Setup
    /// else error (exception)
    /// </summary>
    public class GetModeAction : ActionBase
    {
        /// <summary>
        /// These values form the public result of GetMode; changing them breaks scripts that
        /// compare against 1, 2 or 3.
        /// </summary>
        private const int LIVE_MODE = 1;
        private const int PLAYBACK_MODE = 2;
        private const int SETUP_MODE = 3;

        /// <summary>
        /// The unique id for this action.
        /// </summary>
        public override Guid Id
        {
            get
            {
                return new Guid("7BCC957C-2F28-4ccd-AE60-354DBAA9C982");
            }
        }

        /// <summary>
        /// Gets a value indicating whether the plugin has a valid license.
        /// </summary>
        public override bool PluginLicenseOk => true;

        /// <summary>
        /// Gets the action group for this action.
        /// </summary>
        public override IActionGroup Group => ActionGroupManager.ApplicationGroup;

        /// <summary>
        /// Gets the method information for this action.
        /// </summary>
        public override MethodInfo MethodInfo => GetType().GetMethod("GetMode");

        /// <summary>
        /// Returns an integer representing the current state of the client.
        /// 1 for Live, 2 for Playback, 3 for Setup.
        /// Throws an exception if the client is not in a valid state.
        /// </summary>
        /// <returns>An integer representing the current mode: 1 (Live), 2 (Playback), or 3 (Setup).</returns>
        /// <exception cref="InvalidOperationException">Thrown when the mode cannot be determined.</exception>
        public int GetMode()
        {
            // A mode is reported only when the client is ready, system information exists and the
            // user has the browse right; in every other case the method throws instead of
            // returning a value.
            if (IsReady && ControllerManager.ApplicationController.SystemInformation != null && ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.MasterServerApplicationAccess.SmartClientSecurity.SmartClientBrowse)
            {
                // Getting at the mode value is a bit convoluted - we need to check whether we are in setup or not first
                // Then if not we can tell whether it's live or playback
                IWorkSpaceController workSpaceController = SelectedWorkroom.WorkSpaceController;
                // Setup is checked first because the workspace can be in setup while still
                // reporting live or playback, and setup must win.
                if (workSpaceController.WorkSpaceState == VideoOS.RemoteClient.Application.Controllers.WorkSpace.WorkSpaceState.Setup)
                {
                    return SETUP_MODE;
                }

                if (workSpaceController.IsLive)
                {
                    return LIVE_MODE;
                }

                // Anything that is neither setup nor live is reported as playback.
                return PLAYBACK_MODE;
            }

            // Scripts rely on this exception to tell an unknown state apart from a valid mode.
            throw new InvalidOperationException("Unable to provide a Application Mode at this point!");
        }

        /// <summary>
        /// Gets a value indicating whether the action should be included in export.
        /// </summary>
        public bool IncludeInExport => true;
    }
}
