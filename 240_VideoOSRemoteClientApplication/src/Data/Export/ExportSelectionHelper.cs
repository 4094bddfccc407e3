using System;
using VideoOS.RemoteClient.Application.Controllers.ApplicationController.Interfaces;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.Shared.ServerAPI;
using VideoOS.Common.Proxy.Server.WCF;

namespace VideoOS.RemoteClient.Application.Data.Export
{
    public static class ExportSelectionHelper
    {
		public static bool IsViewItemAllowed(ViewItemBase viewItem)
		{
            return viewItem.CanBeExported();
		}

		/// <summary>
		/// Online, the camera needs browse rights and at least one export right; offline, the
		/// device's offline source must allow re-export.
		/// </summary>
		public static bool ExportIsAllowed(Guid deviceId)
		{
			// Special case for if viewitem is empty - allow export for empty Cameras / views with no camera
			if (deviceId == Guid.Empty)
			{
				return true;
			}

			var server = Application.ControllerManager.ApplicationController.SystemInformation.ServerConfiguration;

			// Check if online
			if (!Application.ControllerManager.ApplicationController.IsOffline)
			{
				// A camera the server does not know about gives null and is refused.
				var camera = server.GetCamera(deviceId);

				// Check if user has Browse / Export Rights
				if (camera != null && camera.CameraAccess.Browse && (
					camera.CameraAccess.ExportDatabase
				    || camera.CameraAccess.ExportAvi
				    || camera.CameraAccess.ExportJpeg))
				{
					return true;
				}
			}                    
            else //For offline we check if we have offline layout or offline server and allow reexport from it.
			{
                // Devices that do not implement IOfflineDevice give null from the cast and are
                // refused.
                var device = server.GetDevice(deviceId) as IOfflineDevice;

                if (device != null)
                {
                    OfflineSourceInfo source = server.GetOfflineSource(device.SourceId);
                    if (source != null && source.ReExportPossible)
                    {
                        return true;
                    }
                }
			}

			return false;
		}
	}
}
