/*
 * Sends an absolute pan position to the camera whose Guid is given, but only after a chain of
 * checks passes. The camera is looked up in the server configuration held by the application
 * controller. The request is dropped if the camera has Ipix or panoramic lens settings enabled, if
 * the user lacks manual PTZ control, or if the pan capability is missing or not absolute. Only
 * then is an argument object filled in and handed to the server command controller asynchronously,
 * with no callback.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using VideoOS.Platform.UI.Controls;
using VideoOS.RemoteClient.Application.Controllers;

namespace VideoOS.RemoteClient.Application.Actions
{
    public class PtzPanAbsoluteAction : ActionBase
    {
        /// <summary>
        /// A static field, so every instance shares one icon, which is created on the first read of
        /// IconSource.
        /// </summary>
        protected static VideoOSIconSourceBase _actionIcon = null;

        public PtzPanAbsoluteAction()
        {
            
        }
        public override Guid Id => new Guid("D450A0C1-D6F9-4c28-8EE7-CE063A4ED547");
        /// <summary>
        /// The action counts as licensed only while the application is online.
        /// </summary>
        public override bool PluginLicenseOk => !ControllerManager.ApplicationController.IsOffline;
        public override IActionGroup Group => ActionGroupManager.PtzGroup;
        
        public override VideoOSIconSourceBase IconSource
        {
            get
            {
                if (_actionIcon == null)
                    _actionIcon = new VideoOSIconUriSource {Uri = new Uri("pack://application:,,,/VideoOS.RemoteClient.Application;component/Actions/resources/icn16x16_single_PTZ.png")};
                return _actionIcon;
            }
        }

		public override MethodInfo MethodInfo { get { return GetType().GetMethod("PanAbsolute"); } }

        [ExcludeFromCodeCoverage]
        public void PanAbsolute(Guid guid, double pan)
		{
			VideoOS.Shared.ServerAPI.Camera selectedCam = null;
			// Without system information there is no configuration to search, so selectedCam stays
			// null and the method returns without doing anything.
			if (ControllerManager.ApplicationController.SystemInformation != null)
				selectedCam = ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(guid);

			if (selectedCam == null)
				return;

			if (selectedCam.IpixSettings.IpixEnabled ||
				selectedCam.PanoramicLensSettings.PanoramicLensEnabled)
				return;

			bool hasManualControl = selectedCam.CameraAccess.PtzSecurity.ManualControl;
			if (!hasManualControl)
				return;

			VideoOS.Shared.ServerAPI.Capability cap = selectedCam.PtzSettings.GetCapability("pan");
			if (cap == null || cap.Absolute == false)
				return;

			RemoteClient.Common.Drivers.IPTZArgs ptzArgs = new RemoteClient.Common.Drivers.PTZArgs();
			ptzArgs.Pan = pan;
			// Speed is fixed at 1 for absolute moves; only the target pan value comes from the
			// caller.
			ptzArgs.PanSpeed = 1;
			ControllerManager.ServerCommandController.AsyncPtzMoveAbsolute(selectedCam.DeviceId, ptzArgs, null);
		}

		
	}
}
