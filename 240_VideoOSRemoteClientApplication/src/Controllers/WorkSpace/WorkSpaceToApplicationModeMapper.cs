using System;
using VideoOS.RemoteClient.Application.Data;
using VideoOS.RemoteClient.Application.Controllers.ApplicationController;

namespace VideoOS.RemoteClient.Application.Controllers.WorkSpace
{
    using ApplicationController = VideoOS.RemoteClient.Application.Controllers.ApplicationController.ApplicationController;


    /// <summary>
    /// Used by the the workspace controller to do the mapping between workspace and application mode  
    /// </summary>
    public class WorkSpaceToApplicationModeMapper
    {
        private ApplicationController _appController;

        private IWorkSpaceController _wsController;

        /// <summary>
        /// Constructor for the WorkSpaceToApplicationModeMapper.
        /// </summary>
        /// <param name="applicationController"></param>
        /// <param name="workSpaceController"></param>
        public WorkSpaceToApplicationModeMapper(IApplicationController applicationController, IWorkSpaceController workSpaceController)
        {
            // The cast needs the concrete ApplicationController; any other IApplicationController
            // implementation throws InvalidCastException here.
            _appController = (ApplicationController)applicationController;
            _wsController = workSpaceController;
        }

        /// <summary>
        /// Request a new app mode - called from the application controller
        /// </summary>
        /// <param name="newMode"></param>
        internal void RequestNewApplicationMode(ApplicationController.ApplicationModeType newMode)
        {
            // Starts true so that setup mode requested from live or playback, which needs no
            // workspace switch, still reaches the application controller.
            bool applicationUpdated = true;
            switch (newMode)
            {
                case ApplicationController.ApplicationModeType.LiveMode:
                    // The setup state is left only if the switch succeeded; on failure both the
                    // workspace state and the mode stay unchanged.
                    // The live workspace is the view workspace in live mode.
                    IWorkSpaceController liveController = _wsController.SetViewWorkSpaceMode(WorkSpaceMode.Live);
                    applicationUpdated = liveController != null;
                    if (applicationUpdated)
                    {
                        // jump out of setup if in setup mode
                        liveController.WorkSpaceState = WorkSpaceState.Normal;
                    }
                    break;
                case ApplicationController.ApplicationModeType.BrowseMode:
                    IWorkSpaceController playbackController = _wsController.SetViewWorkSpaceMode(WorkSpaceMode.Playback);
                    applicationUpdated = playbackController != null;
                    if (applicationUpdated)
                    {
                        // jump out of setup if in setup mode
                        playbackController.WorkSpaceState = WorkSpaceState.Normal;
                    }
                    break;
                case ApplicationController.ApplicationModeType.SetupMode:
                    // With no current workspace this is Guid.Empty, which matches neither id, so
                    // setup mode first switches to live.
                    Guid workspaceId = _wsController.WorkSpaceItem != null ? _wsController.WorkSpaceItem.Id : Guid.Empty;
                    IWorkSpaceController setupController = _wsController;
                    if (workspaceId != WorkSpaceController.WsViewId)
                    {
                        // do not allow setup mode for other views than playback and live
                        setupController = _wsController.SetViewWorkSpaceMode(WorkSpaceMode.Live);
                        applicationUpdated = setupController != null;
                    }
                    if (applicationUpdated)
                    {
                        // Setup state is entered only once the workspace is live or playback.
                        setupController.WorkSpaceState = WorkSpaceState.Setup;
                    }
                    break;
            }
            // The application controller learns of the new mode only when every workspace change
            // above succeeded.
            if (applicationUpdated)
            {
                _appController.SetNewApplicationModeFromMapper(newMode);
            }
        }

        /// <summary>
        /// A new workspace has been selected - called from the  workspace controller
        /// </summary>
        /// <param name="workSpace"></param>
        internal void NewWorkSpace(WorkSpaceItem workSpace)
        {
            // Only the playback workspace maps to browse mode; null and every other workspace map
            // to live mode.
            if (workSpace != null && workSpace.IsPlaybackWorkspace)
            {
                _appController.SetNewApplicationModeFromMapper(ApplicationController.ApplicationModeType.BrowseMode);
            }
            else
            {
                _appController.SetNewApplicationModeFromMapper(ApplicationController.ApplicationModeType.LiveMode);
            }
        }

        /// <summary>
        /// A new workspace state has been selected - called from the  workspace controller
        /// </summary>
        /// <param name="state"></param>
        internal void NewWorkSpaceState(WorkSpaceState state)
        {
            // With no workspace selected the application mode is left unchanged.
            if (_wsController.WorkSpaceItem == null)
            {
                return;
            }
            if (state == WorkSpaceState.Setup)
            {
                _appController.SetNewApplicationModeFromMapper(ApplicationController.ApplicationModeType.SetupMode);
            }
            else if (_wsController.WorkSpaceItem.IsPlaybackWorkspace)
            {
                _appController.SetNewApplicationModeFromMapper(ApplicationController.ApplicationModeType.BrowseMode);
            }
            else
            {
                _appController.SetNewApplicationModeFromMapper(ApplicationController.ApplicationModeType.LiveMode);
            }
        }
    }
}
