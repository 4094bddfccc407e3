/*
 * Toggles pausing of a camera's PTZ patrolling through the server. If the session controller
 * reports the camera as paused, its session is released; otherwise a pause-patrolling session is
 * requested. The concrete action only routes an optional Guid to one of two base overloads.
 * Without a Guid, the camera comes from the selected view item, and only a camera view item
 * supplies one. The abstract base holds the shared group, icon, documentation and execution logic.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Reflection;
using VideoOS.Platform.UI.Controls;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.Shared.ServerAPI;
using VideoOS.RemoteClient.Application.Common.Plugin;

namespace VideoOS.RemoteClient.Application.Actions
{
	public class PtzPausePatrollingAction : PtzPausePatrollingActionBase, IOverlayButtonCapability, ICameraButtonAction
	{
		public PtzPausePatrollingAction()
		{
			
		}
		public override Guid Id => new Guid("E6D15E3E-04F5-45EE-9895-9FD47ECEF514");

		public override MethodInfo MethodInfo { get { return GetType().GetMethod("PtzPausePatrolling"); } }
		public override bool ApiVisible => true;

        [ExcludeFromCodeCoverage]
        public void PtzPausePatrolling(Guid optionalCameraId = default(Guid))
		{
			// Guid.Empty, the parameter default, means the currently selected view item decides
			// the camera.
			if (optionalCameraId.Equals(Guid.Empty))
			{
				ExecutePtzPausePatrollingAction();
				return;
			}
			ExecutePtzPausePatrollingAction(optionalCameraId);
		}
		
		[ExcludeFromCodeCoverage]
        public bool IncludeInExport { get { return true; } }
	}

	public abstract class PtzPausePatrollingActionBase : ActionBase
	{
		/// <summary>
		/// A static field on this base, so all derived actions share one icon, which is built on
		/// the first IconSource read.
		/// </summary>
		protected static VideoOSIconSourceBase _actionIcon;

		public PtzPausePatrollingActionBase()
		{
			
		}

		public override IActionGroup Group => ActionGroupManager.PtzGroup;
		public override bool PluginLicenseOk => true;

        public override VideoOSIconSourceBase IconSource
        {
            get
            {
                if (_actionIcon == null)
                    _actionIcon = new VideoOSIconUriSource {Uri = new Uri("pack://application:,,,/VideoOS.RemoteClient.Application;component/Actions/resources/icn16x16_single_PTZ.png")};
                return _actionIcon;
            }
        }

		
		public override string Documentation
		{
			// The text is looked up in the string resources for the current UI culture.
			get { return StringResourceManager.GetString("Ptz.PtzPausePatrollingDocumentation", CultureInfo.CurrentUICulture); }
		}
		
		protected void ExecutePtzPausePatrollingAction()
		{
			// Any other kind of selected view item, or none at all, makes this call a no-op.
			if (GetGlobalViewSelection.SelectedViewItem is CameraViewItem)
			{
				ExecutePtzPausePatrollingAction(((CameraViewItem)GetGlobalViewSelection.SelectedViewItem).CameraId);
			}
		}

		protected void ExecutePtzPausePatrollingAction(Guid cameraId)
		{
			Camera cam = null;
			if (ControllerManager.ApplicationController.SystemInformation != null)
				cam = ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(cameraId);
			// Session info is fetched by the camera's DeviceId, not by the Guid passed in. If the
			// camera or the info is missing, nothing is sent.
			Controllers.PtzSessionController.PtzSessionControllerInfo info = cam != null ? ControllerManager.PtzSessionController.GetPtzSessionInfo(cam.DeviceId) : null;
			if (cam != null && info != null)
			{
				// Calling the action on a paused camera therefore releases the session instead of
				// sending a second pause request.
				if (info.IsPaused)
				{
					ControllerManager.ServerCommandController.AsyncPtzReleaseSession(cam.DeviceId, null);
				}
				else
				{
					ControllerManager.ServerCommandController.AsyncPtzPausePatrollingSession(cam.DeviceId, null);
				}
			}
		}
	}
}
