/*
 * Sends a relative shutter move, direction -1 at speed 1, to a camera taken from the optional Guid
 * or, without one, from the current view selection. The request is skipped when IsReady is false
 * or no camera is found. It is also skipped when Ipix or panoramic lens settings are enabled, or
 * when the workroom is not live and forceHardwareMove is not set. The axis is addressed by the
 * name string through SetMovement and SetSpeed rather than through typed properties.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using VideoOS.Platform.UI.Controls;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Common.Plugin;

namespace VideoOS.RemoteClient.Application.Actions
{
	public class PtzShutterDownAction : ActionBase, IOverlayButtonCapability, ICameraButtonAction
	{
		/// <summary>
		/// A static field, so one icon is shared by all instances and created on first use.
		/// </summary>
		protected static VideoOSIconSourceBase _actionIcon = null;

        public PtzShutterDownAction()
		{
            
		}
		public override Guid Id => new Guid("F0A23C01-909E-4c54-B211-972D55EB15B3");
		/// <summary>
		/// The action is available only while the application is online.
		/// </summary>
		public override bool PluginLicenseOk => !ControllerManager.ApplicationController.IsOffline;
		public override IActionGroup Group => ActionGroupManager.PtzGroup;
		
		public override VideoOSIconSourceBase IconSource
		{
			get
			{
				if (_actionIcon == null)
					_actionIcon = new VideoOSIconUriSource { Uri = new Uri("pack://application:,,,/VideoOS.RemoteClient.Application;component/Actions/resources/icn16x16_single_PTZ.png") };
				return _actionIcon;
			}
		}

		public override MethodInfo MethodInfo { get { return GetType().GetMethod("PtzShutterDown"); } }
		public override bool ApiVisible => true;

        [ExcludeFromCodeCoverage]
        public void PtzShutterDown(Guid optionalCameraId = default(Guid), bool forceHardwareMove = false)
		{
			if (!IsReady)
				return;

			VideoOS.Shared.ServerAPI.Camera cam = null;

			if (optionalCameraId.Equals(Guid.Empty))
			{
				// The empty Guid default takes the camera from the current view selection.
				cam = GetGlobalViewSelection.SelectedCamera;
			}
			else
			{
				cam = ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(optionalCameraId);
			}

			// forceHardwareMove bypasses only the live-workroom condition; the lens checks still
			// apply.
			if (cam != null && !cam.IpixSettings.IpixEnabled &&
				!cam.PanoramicLensSettings.PanoramicLensEnabled &&
				(SelectedWorkroom?.WorkSpaceController.IsLive == true || forceHardwareMove))
			{
				RemoteClient.Common.Drivers.IPTZArgs ptzArgs = new RemoteClient.Common.Drivers.PTZArgs();

				// Direction -1 and speed 1 are fixed, so each call sends the same single step with
				// no caller control over its size.
				ptzArgs.SetMovement("shutter", -1);
				ptzArgs.SetSpeed("shutter", 1);

				ControllerManager.ServerCommandController.AsyncPtzMoveRelative(cam.DeviceId, ptzArgs, null, true);
			}
		}
	}
}
