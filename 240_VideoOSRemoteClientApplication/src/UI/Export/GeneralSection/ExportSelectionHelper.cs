using System;
using VideoOS.Common.Proxy.Server;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.Shared.ServerAPI;
using OfflineSourceInfo = VideoOS.Common.Proxy.Server.WCF.OfflineSourceInfo;

namespace VideoOS.RemoteClient.Application.UI.Export.GeneralSection
{
    public static class ExportSelectionHelper
    {
        /// <summary>
        /// Helper to determine if a certain view item is allowed to be a part of an export
        /// </summary>
        /// <param name="viewItem">The view item</param>
        /// <returns>True is export of the view item is allowed</returns>
        public static bool IsViewItemAllowed(ViewItemBase viewItem)
        {
            // Wrapper around CanBeExported.
            return viewItem.CanBeExported();
        }

        /// <summary>
        /// Convenience method to determine if a device is allowed to export
        /// </summary>
        /// <param name="deviceId">device to check</param>
        /// <returns>True if device is allowed to export</returns>
        internal static bool ExportIsAllowed(Guid deviceId)
        {
            // An empty id is allowed, because an empty view item has nothing to export.
            if (deviceId == Guid.Empty)
                return true; // Just an empty viewitem
            IServerConfiguration config = Application.ControllerManager.ApplicationController.SystemInformation.ServerConfiguration;
            if (!Application.ControllerManager.ApplicationController.IsOffline)
            {
                Camera camera = config.GetCamera(deviceId);
                if (camera != null)
                {
                    // Online: the user needs browse rights and at least one export format right on
                    // the camera. A non-camera device, or an unknown id, is refused.
                    if (camera.CameraAccess.Browse &&
                        (camera.CameraAccess.ExportDatabase || camera.CameraAccess.ExportAvi || camera.CameraAccess.ExportJpeg))
                        return true;
                }
            }
            else
            {
                // Offline: the device must come from an offline source that allows re-export; any
                // other device is refused.
                var device = config.GetDevice(deviceId) as IOfflineDevice;
                if (device != null)
                {
                    OfflineSourceInfo source = config.GetOfflineSource(device.SourceId);
                    if (source != null)
                    {
                        if (source.ReExportPossible)
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }
    }
}
