using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.Universal.Utilities.Comparison;
using VideoOS.Shared.ServerAPI;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;

namespace VideoOS.RemoteClient.Application.Actions
{
    /// <summary>
    /// Action to set next camera on selected camera view item - overriding the set camera - only temporary. Does not change the confiugred view.
    /// </summary>
    public class SetNextCameraByShortcutOnSelectedCameraViewItemAction : ActionBase, IButtonAction, IPluginExporter
    {
        /// <summary>
        /// Gets the Guid for the action.
        /// </summary>
        /// <value>The Guid for the action.</value>
        public override Guid Id
        {
            get { return new Guid("0D07CEBB-D1C5-4B94-A73E-311393790602"); }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is available in current state.
        /// In case the plugin needs a license, and checks that
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is available <c>false</c>.
        /// </value>
        public override bool PluginLicenseOk
        {
            get { return true; }
        }

        /// <summary>
        /// Gets the MethodInfo for the SetNextCameraByShortcutOnSelectedCameraViewItem method.
        /// </summary>
        /// <value>The MethodInfo for the SetNextCameraByShortcutOnSelectedCameraViewItem method.</value>
        public override MethodInfo MethodInfo
        {
            // This string must match the method name above for the action to resolve.
            get { return GetType().GetMethod("SetNextCameraByShortcutOnSelectedCameraViewItem"); }
        }

        /// <summary>
        /// The action group in which this action resides.
        /// </summary> 
        public override IActionGroup Group
        {
            get { return ActionGroupManager.AddGroup("Views"); }
        }

        public override bool ApiVisible
        {
            get { return true; }
        }

        /// <summary>
        /// Method to request setting the next camera (by shortcuts) on the selected camera view item.
        /// </summary>
        public void SetNextCameraByShortcutOnSelectedCameraViewItem()
        {
            Camera camera = null;
            CameraViewItem cameraViewItem = null;
            if (!IsReady)
            {
                return;
            }
            if (!(SelectedWorkroom is ViewsTabWorkroom))
            {
                return;
            }
            if (SelectedWorkroom?.WorkSpaceController.WorkSpaceState == WorkSpaceState.Setup)
            {
                return;
            }
            if (SelectedWorkroom.ViewSelector.SelectedView == null)
            {
                return;
            }
            if (!(SelectedWorkroom.ViewSelector.SelectedViewItem is CameraViewItem))
            {
                return;
            }
            cameraViewItem = (CameraViewItem)SelectedWorkroom.ViewSelector.SelectedViewItem;
            // The current camera may be null when the tile's camera is unknown to the server
            // configuration; the cycle then starts from the first sorted camera.
            camera = ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(cameraViewItem.CameraId);
            List<Camera> camerasSorted = GetAllCamerasWithShortcutsSorted(ControllerManager);
            if (camerasSorted.Count == 0)
            {
                return;
            }
            // The first camera is the default, used when the current camera is missing, has no
            // shortcut, or is the only one.
            Camera newCamera = camerasSorted.First();
            if (camerasSorted.Count > 1 && camera != null && camerasSorted.Contains(camera))
            {
                int index = camerasSorted.IndexOf(camera);
                // Past the last camera the cycle wraps to the first: with shortcuts 1, 2 and 10,
                // camera 10 is followed by camera 1.
                if ((index + 1) < camerasSorted.Count)
                {
                    newCamera = camerasSorted[index + 1];
                }
                else
                {
                    newCamera = camerasSorted.First();
                }
            }
            if (cameraViewItem.GetContentHolder(SelectedWorkroom) is CameraContentHolder holder)
            {
                // If the tile already shows the chosen device, for example when only one camera
                // has a shortcut, nothing is changed.
                if ((holder.CameraDevice == null) || (holder.CameraDevice.DeviceId != newCamera.DeviceId))
                {
                    VideoOS.RemoteClient.Application.UI.Content.Grid.ContentGrid contentGrid = holder.ContainingGrid;
                    contentGrid?.ShowCameraTemporarily(SelectedWorkroom.ViewSelector.SelectedView.ViewItems.IndexOf(cameraViewItem), newCamera.DeviceId);
                }
            }
        }

        /// <summary>
        /// Method to get all cameras with a shortcuts - sorted by shortcut
        /// </summary>
        public static List<Camera> GetAllCamerasWithShortcutsSorted(Controllers.ControllerManager.IControllerManager controllerManager)
        {
            List<Camera> camerasSorted = new List<Camera>();
            foreach (Camera camera in controllerManager.ApplicationController.SystemInformation.ServerConfiguration.AllCameras)
            {
                // Cameras with a null or empty shortcut are left out, so they never take part in
                // the cycle.
                if (!string.IsNullOrEmpty(camera.Shortcut))
                {
                    camerasSorted.Add(camera);
                }
            }
            // Logical comparison orders numbers by value, so "2" sorts before "10", whereas
            // ordinal order would put "10" first.
            camerasSorted.Sort((x, y) => StringLogicalComparer.Compare(x.Shortcut.ToString(), y.Shortcut.ToString()));
            return camerasSorted;
        }

        /// <summary>
        /// Results only contains one OutputEntry (bool result) with the "Sort As" key.  This has
        /// been created for that reason.
        /// </summary>
        public bool IncludeInExport
        {
            get { return true; }
        }
    }
}
