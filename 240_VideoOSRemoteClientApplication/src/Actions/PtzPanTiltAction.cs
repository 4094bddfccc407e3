/*
 * Combines a pan reading and a tilt reading into at most two PTZ commands for one camera: a
 * relative move start carrying the non-absolute axes, and an absolute move carrying the absolute
 * ones. The camera comes from the optional Guid or, failing that, from the current view selection.
 * The camera must exist and the user must have manual control with PTZ enabled. The workroom must
 * also be live unless forceHardwareMove is set. Each axis is filled in only when its own
 * capability reports speed and start support, and an argument object left null sends nothing.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using VideoOS.Platform.UI.Controls;
using VideoOS.RemoteClient.Application.Controllers;

namespace VideoOS.RemoteClient.Application.Actions
{
    public class PtzPanTiltAction : ActionBase
    {
        protected static VideoOSIconSourceBase _actionIcon;

        public PtzPanTiltAction()
        {

        }
        public override Guid Id => new Guid("077DA4AF-D0EB-40A2-B528-572DDD74F237");
        public override IActionGroup Group => ActionGroupManager.PtzGroup;
        public override bool PluginLicenseOk => true;
        
        public override VideoOSIconSourceBase IconSource
        {
            get
            {
                if (_actionIcon == null)
                    _actionIcon = new VideoOSIconUriSource { Uri = new Uri("pack://application:,,,/VideoOS.RemoteClient.Application;component/Actions/resources/icn16x16_single_PTZ.png") };
                return _actionIcon;
            }
        }

		public override MethodInfo MethodInfo { get { return GetType().GetMethod("PanTilt"); } }

        [ExcludeFromCodeCoverage]
        public void PanTilt(int panValue, int panRange, bool panAbsolute, int tiltValue, int tiltRange, bool tiltAbsolute, Guid optionalCameraId = default(Guid), bool forceHardwareMove = false)
		{
			if (!IsReady)
				return;

            var systemInformation = ControllerManager.ApplicationController.SystemInformation;
			VideoOS.Shared.ServerAPI.Camera cam = null;

            Trace.WriteLine("ExecuteAction: " + DisplayName + ", Input Value: " + panValue + ", " + tiltValue);

            // A non-empty Guid is looked up in the server configuration; without system
            // information cam stays null and nothing is sent. An empty Guid falls back to the
            // view's selected camera.
            if (optionalCameraId != Guid.Empty)
            {
                if (systemInformation != null)
                    cam = systemInformation.ServerConfiguration.GetCamera(optionalCameraId);
            }
            else
            {
                cam = GetGlobalViewSelection.SelectedCamera;
            }

            // forceHardwareMove lets an explicit call move the camera even when the selected
            // workroom is not live or there is none.
            if (cam != null && (SelectedWorkroom?.WorkSpaceController.IsLive == true || forceHardwareMove) && cam.CameraAccess.PtzSecurity.ManualControl && cam.PtzSettings.PtzEnabled)
			{
				RemoteClient.Common.Drivers.IPTZArgs ptzArgs = null;
				RemoteClient.Common.Drivers.IPTZArgs ptzArgsAbs = null;

				VideoOS.Shared.ServerAPI.Capability cap = cam.PtzSettings.GetCapability("pan");

				if (cap != null && cap.Speed && cap.Start)
				{
					if (!panAbsolute)
					{
						if (ptzArgs == null)
							ptzArgs = new RemoteClient.Common.Drivers.PTZArgs();
						// The midpoint uses integer division. For panRange 100, a panValue of 50
						// gives Pan 0 and speed 0, 75 pans positive with speed normalized over 50
						// to 100, and 25 pans negative with speed normalized over 50 down to 0.
						if (panValue > panRange / 2)
						{
							ptzArgs.Pan = 1;
							ptzArgs.PanSpeed = VideoOS.Utilities.Math.Normalization.NormalizeValue(panValue, 0, 1, panRange / 2, panRange);
						}
						else if (panValue < panRange / 2)
						{

							ptzArgs.Pan = -1;
							ptzArgs.PanSpeed = VideoOS.Utilities.Math.Normalization.NormalizeValue(panValue, 0, 1, panRange / 2, 0);
						}
						else
						{
							ptzArgs.Pan = 0;
							ptzArgs.PanSpeed = 0;
						}
					}
					else
					{
						if (ptzArgs == null)
							ptzArgsAbs = new RemoteClient.Common.Drivers.PTZArgs();
						ptzArgsAbs.Pan = VideoOS.Utilities.Math.Normalization.NormalizeValue(panValue, -1, 1, 0, panRange);
						ptzArgsAbs.PanSpeed = 1;
					}

				}

				// Tilt is checked against its own capability, so a camera can get pan but not
				// tilt, or the reverse. A relative tilt reuses the ptzArgs already created for a
				// relative pan, so both axes go out in one move start.
				cap = cam.PtzSettings.GetCapability("tilt");
				if (cap != null && cap.Speed && cap.Start)
				{
					if (!tiltAbsolute)
					{
						if (ptzArgs == null)
							ptzArgs = new RemoteClient.Common.Drivers.PTZArgs();
						if (tiltValue > tiltRange / 2)
						{
							ptzArgs.Tilt = 1;
							ptzArgs.TiltSpeed = VideoOS.Utilities.Math.Normalization.NormalizeValue(tiltValue, 0, 1, tiltRange / 2, tiltRange);
						}
						else if (tiltValue < tiltRange / 2)
						{
							ptzArgs.Tilt = -1;
							ptzArgs.TiltSpeed = VideoOS.Utilities.Math.Normalization.NormalizeValue(tiltValue, 0, 1, tiltRange / 2, 0);
						}
						else
						{
							ptzArgs.Tilt = 0;
							ptzArgs.TiltSpeed = 0;
						}
					}
					else
					{
						if (ptzArgsAbs == null)
							ptzArgsAbs = new RemoteClient.Common.Drivers.PTZArgs();
						ptzArgsAbs.Tilt = VideoOS.Utilities.Math.Normalization.NormalizeValue(tiltValue, -1, 1, 0, tiltRange);
						ptzArgsAbs.TiltSpeed = 1;
					}

				}

				// If one axis is relative and the other absolute, both commands are sent, the move
				// start first.
				if (ptzArgs != null)
					ControllerManager.ServerCommandController.AsyncPtzMoveStart(cam.DeviceId, ptzArgs, false, null, true, false);

                if (ptzArgsAbs != null)
                    ControllerManager.ServerCommandController.AsyncPtzMoveAbsolute(cam.DeviceId, ptzArgsAbs, false, null, true);
            }
		}
	}
}
