/*
 * Releases a camera's PTZ session through the server command controller. The concrete action takes
 * an optional camera Guid and passes it on; with none, it uses the selected camera view item. The
 * abstract base resolves the Guid to a camera in the server configuration and sends the release by
 * that camera's DeviceId. The concrete class ties availability to the master server's ExtendedPtz
 * option, replacing the base's constant true.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using VideoOS.Platform.UI.Controls;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.Shared.ServerAPI;
using VideoOS.RemoteClient.Application.Common.Plugin;

namespace VideoOS.RemoteClient.Application.Actions
{
	public class PtzReleaseAction : PtzReleaseActionBase, IOverlayButtonCapability, ICameraButtonAction
	{
		public PtzReleaseAction()
		{
			
		}
		public override Guid Id => new Guid("F2A0EF48-A0ED-4EA8-9642-0E30C5EAAD04");

		public override MethodInfo MethodInfo { get { return GetType().GetMethod("PtzRelease"); } }
		public override bool ApiVisible => true;

		public override bool PluginLicenseOk => ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetMasterServerOptions().ExtendedPtz;

        [ExcludeFromCodeCoverage]
        public void PtzRelease(Guid optionalCameraId = default(Guid))
		{
			// The empty Guid default hands camera selection to the current view.
			if (optionalCameraId.Equals(Guid.Empty))
			{
				ExecutePtzReleaseAction();
				return;
			}
			ExecutePtzReleaseAction(optionalCameraId);
		}
		
		[ExcludeFromCodeCoverage]
        public bool IncludeInExport { get { return true; } }
	}

	public abstract class PtzReleaseActionBase : ActionBase
	{
		/// <summary>
		/// A static field of this base, shared by every action derived from it and filled on the
		/// first IconSource read.
		/// </summary>
		protected static VideoOSIconSourceBase _actionIcon;

		public PtzReleaseActionBase()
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
			// The documentation text comes from string resources in the current UI culture.
			get { return StringResourceManager.GetString("Ptz.PtzReleaseDocumentation", System.Globalization.CultureInfo.CurrentUICulture); }
		}
		
		protected void ExecutePtzReleaseAction()
		{
			// Only a CameraViewItem carries a camera id; any other selection does nothing.
			if (GetGlobalViewSelection.SelectedViewItem is CameraViewItem)
			{
				ExecutePtzReleaseAction(((CameraViewItem)GetGlobalViewSelection.SelectedViewItem).CameraId);
			}
			
		}
		
		protected void ExecutePtzReleaseAction(Guid cameraId)
		{
			Camera cam = null;
			// If system information is absent or the id matches no camera, no request goes out.
			if (ControllerManager.ApplicationController.SystemInformation != null)
				cam = ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(cameraId);
			if (cam != null)
			{
				// The release is asked for by DeviceId, asynchronously, with no completion
				// callback.
				ControllerManager.ServerCommandController.AsyncPtzReleaseSession(cam.DeviceId, null);
			}
		}
	}
}
