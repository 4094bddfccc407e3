/*
 * Limits the search tree to items that can be retrieved by returning null in place of a node for
 * anything that can't. A view item gets a node only if its content type is edge-retrievable or it
 * embeds a non-empty camera id, and only if the device it maps to allows retrieval. A camera gets
 * a node only when the camera itself allows retrieval. Device lookups go through
 * ServerConfiguration by id.
 */
using System;
using VideoOS.RemoteClient.Application.Controllers.ApplicationController;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Application.Data.ContentTypes.AudioContentType;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.UI.Common.ViewTree;
using VideoOS.RemoteClient.Application.UI.Search;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Shared.ServerAPI;

namespace VideoOS.RemoteClient.Application.UI.Retrievals
{
    public class RetrievalTreeNodeFactory : SearchTreeNodeFactory
    {
        internal RetrievalTreeNodeFactory([NotNull] IWorkroom workroom) 
            : base(workroom)
        {
        }

        protected override TreeNodeBase CreateViewItemNode(TreeViewModel parentTree, ViewItemBase viewItem, object header, bool isOnCurrentView,
            int viewItemIndex)
        {
            var contentType = ContentTypesManager.GetContentTypeUsingViewItem(viewItem);
            var embeddedCameraViewItem = viewItem as IEmbeddedCameraViewItem;

            // Both conditions are needed. An embedded camera with an empty id passes neither
            // branch unless its content type is edge-retrievable.
            if ((contentType != null && contentType.EdgeRetrievable)
                || (embeddedCameraViewItem != null && embeddedCameraViewItem.EmbeddedCameraId != Guid.Empty))
            {
                // Even an eligible item type is refused when the device behind it does not allow
                // retrieval.
                if (RetrievalIsAllowed(viewItem))
                {
                    var viewItemNode = base.CreateViewItemNode(parentTree, viewItem, header, isOnCurrentView, viewItemIndex);
                    return viewItemNode;
                }
            }

            return null;
        }

        protected override TreeNodeBase CreateCameraNode(TreeViewModel parentTree, Camera camera, string name)
        {
            if (camera.IsRetrievalAllowed)
            {
                return base.CreateCameraNode(parentTree, camera, name);
            }
            return null;
        }

        /// <summary>
        /// Maps a view item to a device id (camera id, audio device id or embedded camera id) and
        /// returns that device's IsRetrievalAllowed. It returns false for an empty id, an unknown
        /// item type or a device missing from the configuration.
        /// </summary>
        private bool RetrievalIsAllowed(ViewItemBase viewitem)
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

            if (cameraId != Guid.Empty)
            {
                // A device id that is not in the configuration falls through to false.
                var device = ServerConfiguration.GetDevice(cameraId);
                if (device != null)
                {
                    return device.IsRetrievalAllowed;
                }
            }
            return false;
        }
    }
}
