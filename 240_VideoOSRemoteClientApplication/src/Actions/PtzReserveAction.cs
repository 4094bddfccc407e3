/*
 * Reserves a camera's PTZ session through the server command controller. The concrete action
 * either forwards an optional camera Guid or, when none is given, falls back to the camera of the
 * selected view item. The abstract base looks the Guid up in the server configuration and sends
 * the reservation by DeviceId. Availability of the concrete action follows the master server's
 * ExtendedPtz option, overriding the base's true.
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
	public class PtzReserveAction : PtzReserveActionBase, IOverlayButtonCapability, ICameraButtonAction
	{
		public PtzReserveAction()
		{
			
		}
		public override Guid Id => new Guid("7EA9502B-B4FC-43FF-9C9A-11BC6AE4C41F");

		public override MethodInfo MethodInfo { get { return GetType().GetMethod("PtzReserve"); } }
		public override bool ApiVisible => true;

		/// <summary>
		/// This override replaces the base's unconditional true with the ExtendedPtz flag of the
		/// master server options.
		/// </summary>
		public override bool PluginLicenseOk => ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetMasterServerOptions().ExtendedPtz;

        [ExcludeFromCodeCoverage]
        public void PtzReserve(Guid optionalCameraId = default(Guid))
		{
			// Guid.Empty, the default, defers the choice of camera to the current view selection.
			if (optionalCameraId.Equals(Guid.Empty))
			{
				ExecutePtzReserveAction();
				return;
			}
			ExecutePtzReserveAction(optionalCameraId);
		}
		
		[ExcludeFromCodeCoverage]
        public bool IncludeInExport { get { return true; } }
	}

	public abstract class PtzReserveActionBase : ActionBase
	{
		/// <summary>
		/// A static icon owned by this base class and shared by all its subclasses, created lazily
		/// on first access.
		/// </summary>
		protected static VideoOSIconSourceBase _actionIcon;

		public PtzReserveActionBase()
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
			// The documentation text is read from string resources in the current UI culture.
			get { return StringResourceManager.GetString("Ptz.PtzReserveDocumentation", System.Globalization.CultureInfo.CurrentUICulture); }
		}
		
		protected void ExecutePtzReserveAction()
		{
			// Selections that are not camera view items are ignored.
			if (GetGlobalViewSelection.SelectedViewItem is CameraViewItem)
			{
				ExecutePtzReserveAction(((CameraViewItem)GetGlobalViewSelection.SelectedViewItem).CameraId);
			}
		}
		
		protected void ExecutePtzReserveAction(Guid cameraId)
		{
			Camera cam = null;
			// A null SystemInformation or an unknown id leaves cam null, and the method then sends
			// nothing.
			if (ControllerManager.ApplicationController.SystemInformation != null)
				cam = ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(cameraId);
			if (cam != null)
			{
				// The reservation request uses the camera's DeviceId and passes no callback.
				ControllerManager.ServerCommandController.AsyncPtzReserveSession(cam.DeviceId, null);
			}
		}
	}
}
