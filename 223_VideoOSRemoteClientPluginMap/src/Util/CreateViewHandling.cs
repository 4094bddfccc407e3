using System;
using System.Collections.Generic;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.RemoteClient.Application.Data.ViewLayouts;
using VideoOS.RemoteClient.Plugin.Map.Resources.Strings;

namespace VideoOS.RemoteClient.Plugin.Map.Util
{
    /// <summary>
    /// Provides utilities for handling create view button clicks.
    /// </summary>
    static class CreateViewHandling
    {
        /// <summary>
        /// Creates a view and adds it to the application controller and configuration.
        /// </summary>
        /// <param name="cameraIDs">IDs of cameras to be included in the view.</param>
        /// <param name="controllerManager">Controller manager used for accessing controllers.</param>
        /// <returns>the newly created view.</returns>
        internal static View CreateView(List<Guid> cameraIDs, IControllerManager controllerManager)
        {
            // The layout gets one slot per camera, and the loop fills the slots in the order of
            // the list.
            ViewLayoutBase viewLayout = new DynamicViewLayout(cameraIDs.Count);
            View dynamicView = new View(viewLayout.DisplayName, viewLayout);
            var cameraViewItem = new CameraContentType();
            for (var i = 0; i < cameraIDs.Count; ++i)
            {
                var camera = (CameraViewItem)ContentTypesManager.CameraContentType.GenerateViewItem();
                camera.DefaultCameraId = cameraIDs[i];
                camera.CameraId = cameraIDs[i];
                dynamicView.ViewItems.ReplaceAt(i, camera);
            }
            //Create new dynamic view group.
            var viewGroup = new ViewGroup(Guid.NewGuid(), MapResources.ViewCreation_DynamicViews, ViewGroup.ViewGroupTypes.Normal, true, 0)
            {
                Visible = false
            };
            var group = new Group(MapResources.ViewCreation_DynamicViewGroup);
            group.Views.Add(dynamicView);
            viewGroup.Groups.Add(group);
            // A new view group is added on every call; nothing here removes it.
            controllerManager.ApplicationController.Configuration.ViewGroupManager.ViewGroups.Add(viewGroup);
            return dynamicView;
        }
    }
}
