/*
 * Static form of the eligibility test used by the retrieval tree factory, for callers that have a
 * view item but no factory. An item qualifies when its content type is edge-retrievable or it
 * embeds a non-empty camera id, and the device it maps to allows retrieval. Devices are looked up
 * through the application's controller manager and its server configuration.
 */
using System;
using VideoOS.RemoteClient.Application.Controllers.ApplicationController;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Application.Data.ContentTypes.AudioContentType;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.Shared.ServerAPI;

namespace VideoOS.RemoteClient.Application.UI.Retrievals
{
    public static class RetrieveSelectionHelper
    {
        public static bool IsViewItemAllowed(ViewItemBase viewItem)
        {
            var contentType = ContentTypesManager.GetContentTypeUsingViewItem(viewItem);
            var embeddedCameraViewItem = viewItem as IEmbeddedCameraViewItem;

            // An embedded camera item with an empty id only passes if its content type is
            // edge-retrievable.
            if ((contentType != null && contentType.EdgeRetrievable)
                || (embeddedCameraViewItem != null && embeddedCameraViewItem.EmbeddedCameraId != Guid.Empty))
            {
                if (RetrievalIsAllowed(viewItem))
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Maps the view item to a camera, audio or embedded device id and reports whether that
        /// device allows retrieval.
        /// </summary>
        private static bool RetrievalIsAllowed(ViewItemBase viewitem)
        {
            var cameraId = Guid.Empty;
            if (viewitem is CameraViewItem)
            {
                var camera = viewitem as CameraViewItem;
                cameraId = camera.CameraId;
            }
            else if (viewitem is AudioViewItem)
            {
                var camera = viewitem as AudioViewItem;
                cameraId = camera.DeviceId;
            }
            else if (viewitem is IEmbeddedCameraViewItem)
            {
                cameraId = ((IEmbeddedCameraViewItem)viewitem).EmbeddedCameraId;
            }
            else
            {
                // Item types other than these three are rejected at once, before any lookup.
                return false;
            }

            if (cameraId != Guid.Empty)
            {
                // Lookup goes through the application-wide controller manager; an id not in the
                // configuration gives null and falls through to false.
                Device device = Application.ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetDevice(cameraId);
                if (device != null)
                    return device.IsRetrievalAllowed;
            }

            return false;
        }
    }
}
