using System;
using System.Reflection;

using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.Shared.ServerAPI;

namespace VideoOS.RemoteClient.Application.Actions
{
    /// <summary>
    /// Action to set a specific camera on a view item - overriding the set camera - only temporary.
    /// Does not change the configured view.
    /// </summary>
    public class SetCameraViewItemCameraAction : ActionBase, IPluginExporter
    {
        /// <summary>
        /// Gets the Guid for the action.
        /// </summary>
        /// <value>The Guid for the action.</value>
        public override Guid Id
        {
            get { return new Guid("33B599C4-AF11-477a-8AB7-07C726CB9B00"); }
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
        /// Gets the MethodInfo for the SetCameraViewItemCamera method.
        /// </summary>
        /// <value>The MethodInfo for the SetCameraViewItemCamera method.</value>
        public override MethodInfo MethodInfo
        {
            // This string must match SetCameraViewItemCamera for the reflective lookup.
            get { return GetType().GetMethod("SetCameraViewItemCamera"); }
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
        /// Method to set a camera on a specific camera view item.
        /// </summary>
        /// <param name="viewItemIndex">index of the view item to update</param>
        /// <param name="camera">the camera to assign on the view item either as Shortcut or CameraId as string.</param>
        public void SetCameraViewItemCamera(int viewItemIndex, string camera)
        {
            Camera cameraItem = null;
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
            // The index is zero based and must be below the tile count: with 6 tiles, 0 to 5 are
            // accepted.
            if (viewItemIndex < 0 || viewItemIndex >= SelectedWorkroom.ViewSelector.SelectedView.ViewItems.Count)
            {
                return;
            }
            // A tile that is not a camera tile gives null from the as cast, and nothing is
            // changed.
            cameraViewItem = SelectedWorkroom.ViewSelector.SelectedView.ViewItems[viewItemIndex] as CameraViewItem;
            if (cameraViewItem == null)
            {
                return;
            }

            Guid cameraGuid = Guid.Empty;
            try
            {
                // Parsing failures are swallowed so the text can be tried as a name or shortcut
                // next.
                cameraGuid = new Guid(camera);
            }
            catch (Exception)
            {
            }
            if (cameraGuid != Guid.Empty)
            {
                cameraItem = ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(cameraGuid);
            }
            if (cameraItem == null)
            {
                cameraItem = ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(camera);
            }
            if (cameraItem == null)
            {
                //try any camerashortcut match, and use the first one
                foreach (Camera cameraTmp in ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.AllCameras)
                {
                    // The first camera in AllCameras whose shortcut matches exactly is used.
                    if (cameraTmp.Shortcut != null && cameraTmp.Shortcut.Equals(camera))
                    {
                        cameraItem = cameraTmp;
                        break;
                    }
                }
            }
            if (cameraItem == null)
            {
                return;
            }
            // An empty camera string maps to Guid.Empty instead of the found camera's device id,
            // and that value is what is compared and shown below.
            Guid deviceId = camera == "" ? Guid.Empty : cameraItem.DeviceId;
            if (cameraViewItem.GetContentHolder(SelectedWorkroom) is CameraContentHolder holder)
            {
                // If the tile already shows the requested device nothing is changed.
                if ((holder.CameraDevice == null) || (holder.CameraDevice.DeviceId != deviceId))
                {
                    VideoOS.RemoteClient.Application.UI.Content.Grid.ContentGrid contentGrid = holder.ContainingGrid;
                    contentGrid?.ShowCameraTemporarily(viewItemIndex, deviceId);
                }
            }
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
