/*
 * Builds a view holding one camera tile per given ID and registers it with the application's
 * configuration. CreateView sizes a dynamic layout from the camera count and fills its items in
 * order. It then wraps the view in a hidden view group holding a single group and adds that view
 * group to the configuration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Application.Data.ViewLayouts;
using VideoOS.RemoteClient.GisMapData.resources;
using CameraContentType = VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;

namespace VideoOS.RemoteClient.GisMapData.Utilities
{
    internal static class ViewHelper
    {
        internal static View CreateView(IControllerManager controllerManager, IEnumerable<Guid> cameraIDs)
        {
            // The ID sequence is enumerated twice, here for the count and again when filling
            // items, so it must yield the same IDs both times.
            var layout = new DynamicViewLayout(cameraIDs.Count());
            var view = new View(layout.DisplayName, layout);
            PopulateCamerasInto(view, cameraIDs);
            var viewGroup = new ViewGroup(Guid.NewGuid(), Strings.DynamicViews, ViewGroup.ViewGroupTypes.Normal, true, 0);
            PopulateViewInto(viewGroup, view);
            controllerManager.ApplicationController.Configuration.ViewGroupManager.ViewGroups.Add(viewGroup);
            return view;
        }

        private static void PopulateViewInto(ViewGroup targetViewGroup, View view)
        {
            targetViewGroup.Visible = false;
            var viewLayouts = new Group(Strings.DynamicViewGroup);
            viewLayouts.Views.Add(view);
            targetViewGroup.Groups.Add(viewLayouts);
        }

        private static void PopulateCamerasInto(View targetView, IEnumerable<Guid> cameraIDs)
        {
            var index = 0;
            foreach (var cameraId in cameraIDs)
            {
                var cameraViewItem = (CameraContentType.CameraViewItem)ContentTypesManager.CameraContentType.GenerateViewItem();
                cameraViewItem.DefaultCameraId = cameraId;
                cameraViewItem.CameraId = cameraId;
                // Slots are filled in sequence order, so the first ID goes to slot 0 and the third
                // to slot 2.
                targetView.ViewItems.ReplaceAt(index++, cameraViewItem);
            }
        }
    }
}
