/*
 * Builds a view on the fly for a list of camera IDs and returns it. Its layout is sized to the
 * number of cameras, and it gets one camera view item per ID, in the order given. The view goes
 * into a group inside a new hidden view group, which is then added to the application's configured
 * view groups.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.RemoteClient.Application.Controllers.resources;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Data.ViewLayouts;

namespace VideoOS.RemoteClient.Application.Common
{
    public static class ViewHelper
    {
        public static View CreateView(IControllerManager controllerManager, IEnumerable<Guid> cameraIDs)
        {
            // The IDs are read into a list once, so the layout size and the loop below work from
            // the same items.
            var camIdList = cameraIDs.ToList();
            var viewLayout = new DynamicViewLayout(camIdList.Count);
            var view = new View(viewLayout.DisplayName, viewLayout);
            PopulateCamerasInto(view, camIdList, controllerManager);

            // Each call adds a separate view group with a fresh Guid; earlier groups are not
            // reused or removed here.
            var targetViewGroup = new ViewGroup(Guid.NewGuid(), Strings.DynamicViews, ViewGroup.ViewGroupTypes.Normal, true, 0);
            PopulateViewInto(targetViewGroup, view);

            controllerManager.ApplicationController.Configuration.ViewGroupManager.ViewGroups.Add(targetViewGroup);
            return view;
        }

        private static void PopulateViewInto(ViewGroup targetViewGroup, View view)
        {
            targetViewGroup.Visible = false;

            var g = new Group(Strings.DynamicViewGroup);
            g.Views.Add(view);
            targetViewGroup.Groups.Add(g);
        }

        private static void PopulateCamerasInto(View targetView, IEnumerable<Guid> cameraIDs, IControllerManager controllerManager)
        {
            // Slots are filled from 0 upward, so the first ID lands in slot 0, the second in slot
            // 1, and so on. This relies on the layout having one slot per camera.
            var itemIndex = 0;
            foreach (var cameraId in cameraIDs)
            {
                var camera = controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(cameraId);

                // Make camera view item
                var newViewItem = (VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType.CameraViewItem)ContentTypesManager.CameraContentType.GenerateViewItem();
                newViewItem.DefaultCameraId = cameraId;
                newViewItem.CameraId = cameraId;

                // An unknown camera still gets a view item with its ID, but its stored display
                // name is empty.
                newViewItem.LastKnownDefaultCameraDisplayName = camera?.Name ?? string.Empty;

                // Insert the camera view item
                targetView.ViewItems.ReplaceAt(itemIndex++, newViewItem);
            }
        }
    }
}
