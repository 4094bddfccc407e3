/*
 * Turns an axis reading, a value within a range, into a pan command for the camera selected in the
 * current view. It acts only while the selected workroom is live. The pan capability must report
 * speed and start support, and the user must have manual control. In relative mode the reading is
 * split at the middle of its range into direction and speed and sent as a move start. In absolute
 * mode it is scaled against the full range and sent as an absolute position at speed 1.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using VideoOS.Platform.UI.Controls;
using VideoOS.RemoteClient.Application.Controllers;

namespace VideoOS.RemoteClient.Application.Actions
{
    public class PtzPanAction : AxisActionBase
    {
        protected static VideoOSIconSourceBase _actionIcon;

        public PtzPanAction()
        {
            
        }
        public override Guid Id => new Guid("5F349168-B931-4cba-8EC4-A568CEC7A104");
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

        /// <summary>
        /// Advertises absolute axis input, which Pan handles in its absoluteAxis branch.
        /// </summary>
        public override bool IsAbsoluteSupported => true;
		public override MethodInfo MethodInfo { get { return GetType().GetMethod("Pan"); } }

        [ExcludeFromCodeCoverage]
		public void Pan(int axisValue, int axisRange, bool absoluteAxis)
		{
			// IsReady comes from the base class; when it is false the reading is discarded before
			// any trace output.
			if (!IsReady)
				return;

			VideoOS.Shared.ServerAPI.Camera selectedCam = GetGlobalViewSelection.SelectedCamera;

			Trace.WriteLine("ExecuteAction: " + DisplayName + ", Input Value: "+ axisValue);

            // A missing workroom makes the null-conditional yield null, which is not equal to
            // true, so nothing is sent.
            if (selectedCam != null && SelectedWorkroom?.WorkSpaceController.IsLive == true)
			{
				VideoOS.Shared.ServerAPI.Capability cap = selectedCam.PtzSettings.GetCapability("pan");
				if (cap != null && cap.Speed && cap.Start)
				{
					bool hasManualControl = selectedCam.CameraAccess.PtzSecurity.ManualControl;
					if (!hasManualControl)
						return;

					if (!absoluteAxis)
					{
						RemoteClient.Common.Drivers.IPTZArgs ptzArgs = new RemoteClient.Common.Drivers.PTZArgs();

						// The midpoint uses integer division: for axisRange 255 it is 127, so 200
						// pans positive, 50 pans negative, and exactly 127 sends Pan 0 with speed
						// 0. Speed is normalized only over the half of the range the value falls
						// in.
						if (axisValue > axisRange / 2)
						{
							ptzArgs.Pan = 1;
							ptzArgs.PanSpeed = VideoOS.Utilities.Math.Normalization.NormalizeValue(axisValue, 0, 1, axisRange / 2, axisRange);
						}
						else if (axisValue < axisRange / 2)
						{
							ptzArgs.Pan = -1;
							ptzArgs.PanSpeed = VideoOS.Utilities.Math.Normalization.NormalizeValue(axisValue, 0, 1, axisRange / 2, 0);
						}
						else
						{
							ptzArgs.Pan = 0;
							ptzArgs.PanSpeed = 0;
						}
						ControllerManager.ServerCommandController.AsyncPtzMoveStart(selectedCam.DeviceId, ptzArgs, false, null, true, false);
					}
					else
					{
						RemoteClient.Common.Drivers.IPTZArgs ptzArgs = new RemoteClient.Common.Drivers.PTZArgs();
						// Absolute mode passes -1 and 1 together with the whole 0 to axisRange
						// span, so the full axis maps onto a pan position rather than a speed.
						ptzArgs.Pan = VideoOS.Utilities.Math.Normalization.NormalizeValue(axisValue, -1, 1, 0, axisRange);
						ptzArgs.PanSpeed = 1;
						ControllerManager.ServerCommandController.AsyncPtzMoveAbsolute(selectedCam.DeviceId, ptzArgs, false, null, true);
						Trace.WriteLine("PtzMoveAbsolute commando send to cam. PtzArgs.Pan: " + ptzArgs.Pan + ", ptzArgs.PanSpeed: " + ptzArgs.PanSpeed);
					}

				}
			}
		}
    }
}
